/*
 * Base for spawn triggers that GenManager updates each frame and forwards action messages to.
 */
using UnityEngine;

public class GenBase
{
	protected GenInfo m_genInfo;

	public virtual void Init()
	{
	}

	public virtual void Release()
	{
	}

	public virtual void UpdateFrame()
	{
	}
	
	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}
}
