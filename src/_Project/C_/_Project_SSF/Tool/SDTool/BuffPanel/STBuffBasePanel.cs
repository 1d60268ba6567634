using UnityEngine;

public class STBuffBasePanel : MonoBehaviour
{
    // 패널의 입력값을 버프 데이터에 적는다.
    public virtual void SetData(ref BuffData currData)
    {
    }

    // 버프 데이터를 패널에 보인다.
    public virtual void ShowData(ref BuffData currData)
    {
    }

    public virtual void Reset()
    {
    }
}
