/*
 * Loads XML tables from Resources into lists of plain structs for other classes. Each Read method
 * loads the TextAsset at the given Resources path and parses it with Mono's SecurityParser. It
 * then walks the root's direct children and turns every element tagged table into one struct;
 * elements with other tags are skipped. Numeric attributes go through int.Parse, and string fields
 * keep the raw attribute text. The lists keep document order, and the four readers differ only in
 * the struct they fill and the attributes they read.
 */
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using Mono.Xml;

//* 读取Xml并存储到Struct结构体中，供其他类调用

public class XmlReader : MonoBehaviour
{
    /// <summary>
    /// One row of the level table; weights holds weight1 to weight20 at indices 0 to 19.
    /// </summary>
    public struct LevelData
    {
        public int level;
        public int targetCount;
        public int itemColorId;//关卡中小球角标颜色
        public int clearColorID;//关卡中清除的颜色
        public int cylinderColorID;//关卡中圆柱体颜色
        public int sum;
        public int[] weights;
    }
    /// <summary>
    /// One row of the item table: index comes from the level attribute, and items holds item1 to
    /// item20 at indices 0 to 19.
    /// </summary>
    public struct ItemData
    {
        public int index;
        public int[] items;
    }
    /// <summary>
    /// One row of the endless table; its ten weights come from the score attributes in ascending
    /// order, for example weights[3] from score180.
    /// </summary>
    public struct EndlessData
    {
        public int id;
        public int[] weights;
    }

    /// <summary>
    /// One skin row. Only SkinID, Price and UnlockConditions are numbers; the other fields are kept
    /// as the attribute strings.
    /// </summary>
    public struct SkinData
    {
        public int SkinID;
        public string UnlockType;
        public int Price;
        public int UnlockConditions;
        public string SkinName;
        public string Description;
        public string SkinType;
        public string TaskFinish;
        public string UnlockStatus;
        public string NewItem;

    }

    //Skin.xml
    public static List<SkinData> ReadSkinData(string path)//Skin.xml,读xml转化为TextAssent
    {
        List<SkinData> skin_list = new List<SkinData>();
        // Resources.Load takes a path inside a Resources folder without the file extension. If
        // nothing of type TextAsset is found there, textAsset1 is null and reading .text throws.
        TextAsset textAsset1 = Resources.Load(path) as TextAsset;
        SecurityParser parser = new SecurityParser();//实例化一个xml解析文件SecurityParser类，parser接收xml的文本资源textAsset1
        parser.LoadXml(textAsset1.text);//解析textAsset1.text
        foreach (SecurityElement node in parser.ToXml().Children)//SecurityElement:Xml操作类
        {
            if (node.Tag.Equals("table"))//若进入xml中，开始读取
            {
                // Declared without new, so every field must be assigned before Add; a new struct
                // field left unset here would not compile.
                SkinData skin;
                // SecurityElement.Attribute returns null for a missing attribute, and int.Parse
                // then throws, which stops the whole read.
                skin.SkinID = int.Parse(node.Attribute("SkinID"));
                skin.UnlockType = node.Attribute("UnlockType");
                skin.Price = int.Parse(node.Attribute("Price"));
                skin.UnlockConditions = int.Parse(node.Attribute("UnlockConditions"));
                skin.SkinName = node.Attribute("SkinName");
                skin.Description = node.Attribute("Description");
                skin.SkinType = node.Attribute("SkinType");
                skin.TaskFinish = node.Attribute("TaskFinish");
                skin.UnlockStatus = node.Attribute("UnlockStatus");
                skin.NewItem = node.Attribute("NewItem");
                skin_list.Add(skin);//将文本信息依次储存至结构体中，再将结构体挨个存储至list中，形成数据表。
            }
        }
        Debug.Log("XmlReader:ReadSkinData is reading...");
        return skin_list;
    }
    //Item.xml
    public static List<ItemData> ReadItemData(string path)//Item.xml
    {
        List<ItemData> item_data_list = new List<ItemData>();
        TextAsset textAsset1 = Resources.Load(path) as TextAsset;
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(textAsset1.text);
        foreach (SecurityElement node in parser.ToXml().Children)
        {
            if (node.Tag.Equals("table"))
            {
                ItemData item;
                item.index = int.Parse(node.Attribute("level"));
                // Always twenty slots, filled from item1 to item20 in order.
                item.items = new int[20];
                item.items[0] = int.Parse(node.Attribute("item1"));
                item.items[1] = int.Parse(node.Attribute("item2"));
                item.items[2] = int.Parse(node.Attribute("item3"));
                item.items[3] = int.Parse(node.Attribute("item4"));
                item.items[4] = int.Parse(node.Attribute("item5"));
                item.items[5] = int.Parse(node.Attribute("item6"));
                item.items[6] = int.Parse(node.Attribute("item7"));
                item.items[7] = int.Parse(node.Attribute("item8"));
                item.items[8] = int.Parse(node.Attribute("item9"));
                item.items[9] = int.Parse(node.Attribute("item10"));
                item.items[10] = int.Parse(node.Attribute("item11"));
                item.items[11] = int.Parse(node.Attribute("item12"));
                item.items[12] = int.Parse(node.Attribute("item13"));
                item.items[13] = int.Parse(node.Attribute("item14"));
                item.items[14] = int.Parse(node.Attribute("item15"));
                item.items[15] = int.Parse(node.Attribute("item16"));
                item.items[16] = int.Parse(node.Attribute("item17"));
                item.items[17] = int.Parse(node.Attribute("item18"));
                item.items[18] = int.Parse(node.Attribute("item19"));
                item.items[19] = int.Parse(node.Attribute("item20"));
                item_data_list.Add(item);
            }
        }
        Debug.Log("XmlReader:ReadItemData is reading...");
        return item_data_list;
    }

    public static List<LevelData> ReadLevelData(string path)//Level.xml
    {
        List<LevelData> levle_data_list = new List<LevelData>();
        TextAsset textAsset1 = Resources.Load(path) as TextAsset;
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(textAsset1.text);
        foreach (SecurityElement node in parser.ToXml().Children)
        {
            if (node.Tag.Equals("table"))
            {
                LevelData level;
                // level comes from the level attribute and sum from the sum attribute, each parsed
                // separately.
                level.level = int.Parse(node.Attribute("level"));
                level.targetCount = int.Parse(node.Attribute("targetCount"));
                level.itemColorId = int.Parse(node.Attribute("itemColorId"));
                level.clearColorID = int.Parse(node.Attribute("clearColorID"));
                level.cylinderColorID = int.Parse(node.Attribute("cylinderColorID"));
                level.sum = int.Parse(node.Attribute("sum"));
                // Twenty slots: weight1 goes to index 0 and weight20 to index 19.
                level.weights = new int[20];
                level.weights[0] = int.Parse(node.Attribute("weight1"));
                level.weights[1] = int.Parse(node.Attribute("weight2"));
                level.weights[2] = int.Parse(node.Attribute("weight3"));
                level.weights[3] = int.Parse(node.Attribute("weight4"));
                level.weights[4] = int.Parse(node.Attribute("weight5"));
                level.weights[5] = int.Parse(node.Attribute("weight6"));
                level.weights[6] = int.Parse(node.Attribute("weight7"));
                level.weights[7] = int.Parse(node.Attribute("weight8"));
                level.weights[8] = int.Parse(node.Attribute("weight9"));
                level.weights[9] = int.Parse(node.Attribute("weight10"));
                level.weights[10] = int.Parse(node.Attribute("weight11"));
                level.weights[11] = int.Parse(node.Attribute("weight12"));
                level.weights[12] = int.Parse(node.Attribute("weight13"));
                level.weights[13] = int.Parse(node.Attribute("weight14"));
                level.weights[14] = int.Parse(node.Attribute("weight15"));
                level.weights[15] = int.Parse(node.Attribute("weight16"));
                level.weights[16] = int.Parse(node.Attribute("weight17"));
                level.weights[17] = int.Parse(node.Attribute("weight18"));
                level.weights[18] = int.Parse(node.Attribute("weight19"));
                level.weights[19] = int.Parse(node.Attribute("weight20"));
                levle_data_list.Add(level);
            }
        }
        Debug.Log("XmlReader:ReadLevelDatais reading...");
        return levle_data_list;
    }

    public static List<EndlessData> ReadEndlessData(string path)
    {
        List<EndlessData> endless_data_list = new List<EndlessData>();
        TextAsset textAsset1 = Resources.Load(path) as TextAsset;
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(textAsset1.text);
        foreach (SecurityElement node in parser.ToXml().Children)
        {
            if (node.Tag.Equals("table"))
            {
                EndlessData endless;
                endless.id = int.Parse(node.Attribute("id"));
                // Ten slots in ascending score order: score20 goes to index 0 and score3000 to
                // index 9.
                endless.weights = new int[10];
                endless.weights[0] = int.Parse(node.Attribute("score20"));
                endless.weights[1] = int.Parse(node.Attribute("score50"));
                endless.weights[2] = int.Parse(node.Attribute("score100"));
                endless.weights[3] = int.Parse(node.Attribute("score180"));
                endless.weights[4] = int.Parse(node.Attribute("score250"));
                endless.weights[5] = int.Parse(node.Attribute("score350"));
                endless.weights[6] = int.Parse(node.Attribute("score500"));
                endless.weights[7] = int.Parse(node.Attribute("score800"));
                endless.weights[8] = int.Parse(node.Attribute("score1500"));
                endless.weights[9] = int.Parse(node.Attribute("score3000"));

                endless_data_list.Add(endless);
            }
        }
        Debug.Log("XmlReader:ReadEndlessData is reading...");
        return endless_data_list;
    }
}
