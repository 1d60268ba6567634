using UnityEngine;

//턴 정보
public class TurnListInfo
{
	public bool				_dead;						//슈퍼아머 등으로 사망처리 되지 않았을 때
	public bool				_deadEffectComplete;		//사망처리 이펙트 출력이 완료되었을 때
	public Unit				_unit;						//해당 턴에 속한 유닛
	public TurnListButton	_button;					//유닛 정보 출력 버튼

	//사망처리한다.
	public bool dead      
	{
	    get { return _dead;}
	    // Any assignment hides the button; setting false does not show it again.
	    set 
		{
			_button.gameObject.SetActive(false);
	        _dead = value;
	    }
	}
}
