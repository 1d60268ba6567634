// 한 레벨의 능력치 (BalanceStat 의 한 줄)
public class UnitStatusData
{
	float[] m_statValue = new float[(int)StatusIndex.Max];

	public void SetStatValue(StatusIndex index, float value)
	{
		m_statValue[(int)index] = value;
	}

	public float GetStatValue(StatusIndex index)
	{
		return m_statValue[(int)index];
	}
}
