/*
 * Placeholder data section whose setup, save and load methods do nothing.
 */
using System.Xml;

public class InformationData
{
	public InformationData()
	{
	}

	public void FirstSettingAfterPlay()
	{
	}

	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
	}

	public void GoogleLoadData(XmlNode rootNode)
	{
	}
}
