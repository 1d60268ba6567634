using UnityEngine;

// 전투 중 타일 터치를 턴 유닛에게 전달한다.
public class GameInputManager : MonoBehaviour
{
	// 퀘스트(MoveTile)가 누르게 하는 타일. 있으면 이 타일만 누를 수 있다.
	public Tile enableClickTile { get; set; }

	public void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}

		BattleScene battleScene = BattleScene.Instance;
		if (battleScene == null || battleScene.pauseGame || !battleScene.IsCurrState(GameState.Play))
		{
			return;
		}

		Unit turnUnit = battleScene.turnUnit;
		if (turnUnit == null || turnUnit.IsActiveAI() || !turnUnit.IsCurrState(UnitState.IDLE))
		{
			return;
		}

		Tile tile = PickTile();
		if (tile == null)
		{
			return;
		}

		if (enableClickTile != null)
		{
			if (tile != enableClickTile)
			{
				return;
			}
		}
		else if (battleScene.isControllLimit)
		{
			return;
		}

		battleScene.Click(tile);
	}

	// 가장 가까운 타일
	Tile PickTile()
	{
		if (Camera.main == null)
		{
			return null;
		}

		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition));
		Tile pickTile = null;
		float nearDistance = float.MaxValue;
		for (int i = 0; i < hits.Length; i++)
		{
			Tile tile = hits[i].collider.GetComponent<Tile>();
			if (tile != null && hits[i].distance < nearDistance)
			{
				pickTile = tile;
				nearDistance = hits[i].distance;
			}
		}
		return pickTile;
	}
}
