using System.Collections.Generic;
using UnityEngine;

// 유닛 조합(영입) 비용. 유닛 IndexName 으로 찾는다.
public class CombinationScript
{
	public string _unitIndexName;
	public int _gold;
	public List<MaterialData> _materialList = new List<MaterialData>();

	public static void LoadScript(string fileName, Dictionary<string, CombinationScript> list)
	{
		TextAsset xmlScript = Resources.Load(fileName) as TextAsset;
		if (xmlScript == null)
		{
			Debug.Log(string.Format("{0} is not found!", fileName));
			return;
		}

		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(xmlScript.text);

		System.Xml.XmlNode root = doc.SelectSingleNode("ROOT");
		for (int i = 0; i < root.ChildNodes.Count; i++)
		{
			System.Xml.XmlNode node = root.ChildNodes[i];
			CombinationScript script = new CombinationScript();

			for (int j = 0; j < node.Attributes.Count; j++)
			{
				System.Xml.XmlAttribute attr = node.Attributes[j];
				switch (attr.Name)
				{
				case "IndexName":
					script._unitIndexName = attr.Value;
					break;
				case "Gold":
					script._gold = int.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}

			for (int j = 0; j < node.ChildNodes.Count; j++)
			{
				System.Xml.XmlNode childNode = node.ChildNodes[j];
				if (childNode.Name != "MaterialList")
				{
					Debug.Log(string.Format("Invalid NodeName={0}", childNode.Name));
					continue;
				}

				MaterialData material = new MaterialData();
				foreach (System.Xml.XmlAttribute attr in childNode.Attributes)
				{
					switch (attr.Name)
					{
					case "ItemIndex":
						material._itemIndex = int.Parse(attr.Value);
						break;
					case "Num":
						material._num = int.Parse(attr.Value);
						break;
					default:
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
				}
				script._materialList.Add(material);
			}

			list.Add(script._unitIndexName, script);
		}
	}
}
