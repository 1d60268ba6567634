// Stands in for NGUI's EventDelegate: a list of callbacks that a widget or tween runs on its event.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback m_callback;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public void Execute()
	{
		if (m_callback != null)
			m_callback();
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			del.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		foreach (EventDelegate del in list)
		{
			if (del.m_callback == call)
				return del;
		}
		EventDelegate added = new EventDelegate(call);
		list.Add(added);
		return added;
	}
}
