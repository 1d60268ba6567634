/*
 * Keeps achievement progress counters and a count of Masu encounters as separate binary-stored
 * values. There is one key per achievement, named after its AchiveIndex value, plus a "MeetMasu"
 * key. GoogleSaveData writes them into an XML "Achive" element. GoogleLoadData deletes the stored
 * keys before rewriting them from such an element, so a load fully replaces local progress.
 */
using System;

public class AchivementData
{
    public void FirstSettingAfterPlay()
    {

    }

    public void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
    {
        System.Xml.XmlElement achiveElem = doc.CreateElement("Achive");
        achiveElem.SetAttribute("MeetMasu", LoadMeetMasu().ToString());

        // Walks the enum by integer value from TutorialClear while below 6, writing each index by
        // its enum name so the load side can turn it back with Enum.Parse.
        for (AchiveIndex n = AchiveIndex.TutorialClear; (int)n < 6; n = (AchiveIndex)((int)(n + 1)))
        {
            System.Xml.XmlElement childElem = doc.CreateElement("Achivement");
            childElem.SetAttribute("Index", n.ToString());
            childElem.SetAttribute("Array", LoadCompleteAchivement(n).ToString());
            achiveElem.AppendChild(childElem);
        }

        rootNode.AppendChild(achiveElem);
    }

    public void GoogleLoadData(System.Xml.XmlNode rootNode)
    {
        //먼저 지우기
        for (AchiveIndex n = AchiveIndex.TutorialClear; (int)n < 6; n = (AchiveIndex)((int)(n + 1)))
        {
            Util.DeleteBinaryFormat(string.Format("Achive{0}", n.ToString()));
        }
        Util.DeleteBinaryFormat("MeetMasu");
        Util.DeleteBinaryFormat("UnlockJob");

        System.Xml.XmlNode node = rootNode.SelectSingleNode("Achive");
        // With no Achive element the keys stay deleted, so later reads fall back to -1 for each
        // achievement and 0 for MeetMasu.
        if (node == null)
            return;

        foreach (System.Xml.XmlAttribute attribute in node.Attributes)
        {
            switch (attribute.Name)
            {
                case "MeetMasu":
                    Util.SaveBinaryFormat("MeetMasu", int.Parse(attribute.Value));
                    break;
                default:
                    UnityEngine.Debug.LogError("No Name!!!");
                    break;
            }
        }

        foreach (System.Xml.XmlNode node2 in node.ChildNodes)
        {
            // If a child has no Index attribute, index stays None and its value is stored under
            // the key for None; that value is -1 when Array is also missing.
            AchiveIndex index = AchiveIndex.None;
            int achiveIndex = -1;
            foreach (System.Xml.XmlAttribute attribute in node2.Attributes)
            {
                switch (attribute.Name)
                {
                    case "Index":
                        index = (AchiveIndex)Enum.Parse(typeof(AchiveIndex), attribute.Value);
                        break;
                    case "Array":
                        achiveIndex = int.Parse(attribute.Value);
                        break;
                    default:
                        UnityEngine.Debug.LogError("No Name!!!");
                        break;
                }
            }
            //값 복원
            Util.SaveBinaryFormat(string.Format("Achive{0}", index.ToString()), achiveIndex);
        }
    }

    public void SaveAchivement( AchiveIndex index )
    {
        // An achievement that was never saved reads as -1, so the first call stores 0 and each
        // later call adds one.
        int achiveIndex = LoadCompleteAchivement(index);
        ++achiveIndex;
        Util.SaveBinaryFormat(string.Format("Achive{0}", index.ToString()), achiveIndex);
    }

    public int LoadCompleteAchivement(AchiveIndex index)
    {
        object data = Util.LoadBinaryFormat(string.Format("Achive{0}", index.ToString()));
        if (data == null)
            return -1;
        return (int)data;
    }

    public void AddMeetMasu()
    {
        int count = LoadMeetMasu();

        Util.SaveBinaryFormat("MeetMasu", ++count);
    }

    public int LoadMeetMasu()
    {
        object data = Util.LoadBinaryFormat("MeetMasu");
        if (data == null)
            return 0;
        return (int)data;
    }
}
