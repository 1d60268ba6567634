/*
 * Holds a panel and its name and status labels.
 */
using UnityEngine;

public class StatusInfo : MonoBehaviour
{
	public UIPanel m_statusInfo;

	public UILabel m_name;
	public UILabel m_status;
}
