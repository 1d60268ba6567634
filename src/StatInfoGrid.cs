/*
 * Fills a grid of unit stat rows, showing only the stats worth displaying for a unit in an
 * attacking or a defending role. SetSmartStat reads each value from UnitStatus, hides rows below a
 * threshold, and flags the UIGrid to lay out again so the remaining rows close up. Reset only
 * blanks the label texts and leaves row visibility as it was.
 */
using UnityEngine;

public class StatInfoGrid : MonoBehaviour
{
	public CustomLabel m_hpLabel;
	public CustomLabel m_mpLabel;
	public CustomLabel m_paLabel;
	public CustomLabel m_maLabel;
	public CustomLabel m_pdLabel;
	public CustomLabel m_mdLabel;
	public CustomLabel m_crLabel;
	public CustomLabel m_cdLabel;
	public CustomLabel m_adLabel;
	public CustomLabel m_rdLabel;
	public CustomLabel m_blLabel;
	public CustomLabel m_evLabel;
	public CustomLabel m_mvLabel;
	public CustomLabel m_tsLabel;

	public GameObject m_hpObject;
	public GameObject m_mpObject;
	public GameObject m_paObject;
	public GameObject m_maObject;
	public GameObject m_pdObject;
	public GameObject m_mdObject;
	public GameObject m_crObject;
	public GameObject m_cdObject;
	public GameObject m_adObject;
	public GameObject m_rdObject;
	public GameObject m_blObject;
	public GameObject m_evObject;
	public GameObject m_mvObject;
	public GameObject m_tsObject;

	public UIGrid m_statGrid;

	/// <summary>
	/// Thresholds: magical attack needs at least 10, critical damage at least 126, and every other
	/// optional stat at least 1. The hp, mp, mv and ts rows are always hidden. An attacker shows
	/// critical stats and hides defensive ones; a defender does the reverse.
	/// </summary>
	public void SetSmartStat(UnitStatus unitStatus, bool attacker)
	{
		m_hpObject.SetActive(false);
		m_mpObject.SetActive(false);

		// Physical attack always has its label filled. Its row's visibility is not changed here.
		m_paLabel.SetTextArgument("{0}", Util.Lower(unitStatus.GetStatusValue( StatusIndex.PhysicalAttack )));

		float ma = unitStatus.GetStatusValue( StatusIndex.MagicalAttack );
		if (ma < 10.0f)
		{
			m_maObject.SetActive(false);
		}
		else
		{
			m_maObject.SetActive(true);
			m_maLabel.SetTextArgument("{0}", Util.Lower(ma));
		}

		float ad = unitStatus.GetStatusValue( StatusIndex.AddDamage );
		if (ad < 1.0f)
		{
			m_adObject.SetActive(false);
		}
		else
		{
			m_adObject.SetActive(true);
			// F2 shows two decimals, e.g. 3.456 appears as 3.46.
			m_adLabel.SetTextArgument("{0:F2}", ad);
		}

		if (attacker)
		{
			m_pdObject.SetActive(false);
			m_mdObject.SetActive(false);
			m_rdObject.SetActive(false);
			m_blObject.SetActive(false);
			m_evObject.SetActive(false);

		}
		else
		{
			float pd = unitStatus.GetStatusValue( StatusIndex.PhysicalDefence );
			if (pd < 1.0f)
			{
				m_pdObject.SetActive(false);
			}
			else
			{
				m_pdObject.SetActive(true);
				m_pdLabel.SetTextArgument("{0:F2}", pd);
			}

			float md = unitStatus.GetStatusValue( StatusIndex.MagicalDefence );
			if (md < 1.0f)
			{
				m_mdObject.SetActive(false);
			}
			else
			{
				m_mdObject.SetActive(true);
				m_mdLabel.SetTextArgument("{0:F2}", md);
			}

			float rd = unitStatus.GetStatusValue( StatusIndex.ReduceDamage );
			if (rd < 1.0f)
			{
				m_rdObject.SetActive(false);
			}
			else
			{
				m_rdObject.SetActive(true);
				m_rdLabel.SetTextArgument("{0:F2}", rd);
			}

			float bl = unitStatus.GetStatusValue( StatusIndex.Block );
			if (bl < 1.0f)
			{
				m_blObject.SetActive(false);
			}
			else
			{
				m_blObject.SetActive(true);
				m_blLabel.SetTextArgument("{0:F2}", bl);
			}

			float ev = unitStatus.GetStatusValue( StatusIndex.Evade );
			if (ev < 1.0f)
			{
				m_evObject.SetActive(false);
			}
			else
			{
				m_evObject.SetActive(true);
				m_evLabel.SetTextArgument("{0:F2}", ev);
			}
		}

		if (!attacker)
		{
			m_crObject.SetActive(false);
			m_cdObject.SetActive(false);
		}
		else
		{
			float cr = unitStatus.GetStatusValue( StatusIndex.Critical );
			if (cr < 1.0f)
			{
				m_crObject.SetActive(false);
			}
			else
			{
				m_crObject.SetActive(true);
				m_crLabel.SetTextArgument("{0:F2}", cr);
			}

			float cd = unitStatus.GetStatusValue( StatusIndex.CriticalDamage );
			// Critical damage below 126 stays hidden, e.g. 125.9 is hidden while 150 shows as
			// 150.00.
			if (cd < 126.0f)
			{
				m_cdObject.SetActive(false);
			}
			else
			{
				m_cdObject.SetActive(true);
				m_cdLabel.SetTextArgument("{0:F2}", cd);
			}
		}

		m_mvObject.SetActive(false);
		m_tsObject.SetActive(false);

		// Asks the UIGrid to reposition its children, so the rows shown or hidden above are packed
		// in order.
		m_statGrid.repositionNow = true;
	}

	public void Reset()
	{
		m_hpLabel.SetText(string.Empty);
		m_mpLabel.SetText(string.Empty);
		m_paLabel.SetText(string.Empty);
		m_maLabel.SetText(string.Empty);
		m_pdLabel.SetText(string.Empty);
		m_mdLabel.SetText(string.Empty);
		m_crLabel.SetText(string.Empty);
		m_cdLabel.SetText(string.Empty);
		m_adLabel.SetText(string.Empty);
		m_rdLabel.SetText(string.Empty);
		m_blLabel.SetText(string.Empty);
		m_evLabel.SetText(string.Empty);
		m_mvLabel.SetText(string.Empty);
		m_tsLabel.SetText(string.Empty);
	}
}
