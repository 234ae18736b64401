/*
 * Fills ZukanContent with one node per row of the five GachaChar rarity tables, and shows an owned
 * count over the total number of rows. Start plays the home music, loads the saved list stored
 * under "GetCharNo" through ES2, and then builds the nodes in table order from rare1 to rare5. An
 * entry is owned when its number is in that saved list, and only owned entries show their name,
 * detail, stars and type icon. A last node is appended with its FrameImage child hidden. Update
 * returns to HomeScene when Escape is released.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZukanManager : MonoBehaviour
{
    /// <summary>
    /// Parent of every node built in Start, filled in that order because SetParent adds each clone
    /// as the last child.
    /// </summary>
    public GameObject ZukanContent;
    /// <summary>
    /// Cloned once per table row plus once more at the end. Its direct children are found by their
    /// exact names, so renaming a child in the prefab stops that part from being filled in.
    /// </summary>
    public GameObject ZukanNodePrefab;
    /// <summary>
    /// Must carry a Text component, which shows "owned / total".
    /// </summary>
    public GameObject GetNoText;

    /// <summary>
    /// Runs once. The saved list has to be loaded before any node is built, because every node
    /// reads ownership from it.
    /// </summary>
    void Start()
    {
        //音楽
        SoundManager.Instance.PlayHomeBGM();

        // Each table is a two-dimensional string array. Column 0 holds the entry number and column
        // 1 holds a comma-joined record read as animator, name, type, detail and sprite name, in
        // that order.
        string[,] rare1 = GachaChar.rare1;
        string[,] rare2 = GachaChar.rare2;
        string[,] rare3 = GachaChar.rare3;
        string[,] rare4 = GachaChar.rare4;
        string[,] rare5 = GachaChar.rare5;

        // Ownership is an exact string match between this list and column 0, so saved numbers must
        // be written in the same format as the table numbers.
        List<string> getCharNo = ES2.LoadList<string>("GetCharNo");

        // The left side counts saved entries as stored, and the right side is the sum of the row
        // counts. For example, tables of 10, 8, 6, 4 and 2 rows with 7 saved numbers give "7 /
        // 30".
        GetNoText.GetComponent<Text>().text
            = getCharNo.Count + " / " + (rare1.GetLength(0) + rare2.GetLength(0) + rare3.GetLength(0) + rare4.GetLength(0) + rare5.GetLength(0));

        // Nodes for rare1 come first, in row order. The four loops that follow repeat this body
        // for the other tables and differ only in the star string.
        for (int i = 0; i < rare1.GetLength(0); i++)
        {
            string no = rare1[i, 0];
            string textData = rare1[i, 1];
            // The record is split again for each field. It needs at least five comma-separated
            // parts, or indexing throws, and a comma inside the detail text would shift every
            // later field.
            string animator = textData.Split(',')[0];
            string charName = textData.Split(',')[1];
            string type = textData.Split(',')[2];
            string detail = textData.Split(',')[3];
            string spriteName = textData.Split(',')[4];

            // A linear search of the saved list for every row.
            bool isGet = getCharNo.Contains(no);

            GameObject Obj;

            // Activating the clone makes it visible even when the prefab asset is saved inactive.
            Obj = Instantiate(ZukanNodePrefab);
            Obj.SetActive(true);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of preserving its world placement.
            Obj.transform.SetParent(ZukanContent.transform, false);
            Transform Parentform = Obj.transform;

            // Only direct children are checked. A child that matches none of the names below keeps
            // its prefab state.
            for (var n = 0; n < Parentform.childCount; n++)
            {
                GameObject childObj = Parentform.GetChild(n).gameObject;
                if (childObj.name == "CharImage")
                {
                    // The text before the last underscore names the sheet to load. For example,
                    // "abc_3" loads every sprite under "Sprites/abc" and picks the one named
                    // "abc_3". A name with no underscore makes LastIndexOf return -1, and
                    // Substring then throws. If no sprite matches, Array.Find returns null.
                    Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + spriteName.Substring(0, spriteName.LastIndexOf('_')));
                    childObj.GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
                    // Unowned entries keep their sprite but are tinted pure black with full alpha,
                    // which leaves only the outline visible.
                    if (!isGet)
                    {
                        childObj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f);
                    }
                    childObj.SetActive(true);
                }
                // The name slot is shown for every entry, but its text is set only for owned ones.
                // Otherwise it keeps whatever text the prefab holds.
                if (childObj.name == "NameText")
                {
                    if (isGet)
                    {
                        childObj.GetComponent<Text>().text = charName;
                    }
                    childObj.SetActive(true);
                }
                // The detail, stars and type icon are filled and activated only for owned entries.
                // For unowned ones they stay as the prefab left them.
                if (isGet && childObj.name == "DetailText")
                {
                    childObj.GetComponent<Text>().text = detail;
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "StarText")
                {
                    // The number of stars matches the table, so rare1 gets one.
                    childObj.GetComponent<Text>().text = "★";
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "CharTypeImage")
                {
                    // The type field is appended to the path. For example, type "3" loads
                    // "Sprites/miniType03". A missing asset gives null through the as-cast.
                    childObj.GetComponent<Image>().sprite =
                        (Resources.Load("Sprites/miniType0" + type, typeof(Sprite)) as Sprite);
                    childObj.SetActive(true);
                }
                // The number is shown whether the entry is owned or not.
                if (childObj.name == "NoText")
                {
                    childObj.SetActive(true);
                    childObj.GetComponent<Text>().text
                        = "No." + no;
                }
            }
        }

        // Same steps as the rare1 loop, with two stars.
        for (int i = 0; i < rare2.GetLength(0); i++)
        {
            string no = rare2[i, 0];
            string textData = rare2[i, 1];
            string animator = textData.Split(',')[0];
            string charName = textData.Split(',')[1];
            string type = textData.Split(',')[2];
            string detail = textData.Split(',')[3];
            string spriteName = textData.Split(',')[4];

            bool isGet = getCharNo.Contains(no);

            GameObject Obj;

            Obj = Instantiate(ZukanNodePrefab);
            Obj.SetActive(true);
            Obj.transform.SetParent(ZukanContent.transform, false);
            Transform Parentform = Obj.transform;

            for (var n = 0; n < Parentform.childCount; n++)
            {
                GameObject childObj = Parentform.GetChild(n).gameObject;
                if (childObj.name == "CharImage")
                {
                    Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + spriteName.Substring(0, spriteName.LastIndexOf('_')));
                    childObj.GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
                    if (!isGet)
                    {
                        childObj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f);
                    }
                    childObj.SetActive(true);
                }
                if (childObj.name == "NameText")
                {
                    if (isGet)
                    {
                        childObj.GetComponent<Text>().text = charName;
                    }
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "DetailText")
                {
                    childObj.GetComponent<Text>().text = detail;
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "StarText")
                {
                    // Two stars for rare2.
                    childObj.GetComponent<Text>().text = "★★";
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "CharTypeImage")
                {
                    childObj.GetComponent<Image>().sprite =
                        (Resources.Load("Sprites/miniType0" + type, typeof(Sprite)) as Sprite);
                    childObj.SetActive(true);
                }
                if (childObj.name == "NoText")
                {
                    childObj.SetActive(true);
                    childObj.GetComponent<Text>().text
                        = "No." + no;
                }
            }
        }

        // Same steps as the rare1 loop, with three stars.
        for (int i = 0; i < rare3.GetLength(0); i++)
        {
            string no = rare3[i, 0];
            string textData = rare3[i, 1];
            string animator = textData.Split(',')[0];
            string charName = textData.Split(',')[1];
            string type = textData.Split(',')[2];
            string detail = textData.Split(',')[3];
            string spriteName = textData.Split(',')[4];

            bool isGet = getCharNo.Contains(no);

            GameObject Obj;

            Obj = Instantiate(ZukanNodePrefab);
            Obj.SetActive(true);
            Obj.transform.SetParent(ZukanContent.transform, false);
            Transform Parentform = Obj.transform;

            for (var n = 0; n < Parentform.childCount; n++)
            {
                GameObject childObj = Parentform.GetChild(n).gameObject;
                if (childObj.name == "CharImage")
                {
                    Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + spriteName.Substring(0, spriteName.LastIndexOf('_')));
                    childObj.GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
                    if (!isGet)
                    {
                        childObj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f);
                    }
                    childObj.SetActive(true);
                }
                if (childObj.name == "NameText")
                {
                    if (isGet)
                    {
                        childObj.GetComponent<Text>().text = charName;
                    }
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "DetailText")
                {
                    childObj.GetComponent<Text>().text = detail;
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "StarText")
                {
                    // Three stars for rare3.
                    childObj.GetComponent<Text>().text = "★★★";
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "CharTypeImage")
                {
                    childObj.GetComponent<Image>().sprite =
                        (Resources.Load("Sprites/miniType0" + type, typeof(Sprite)) as Sprite);
                    childObj.SetActive(true);
                }
                if (childObj.name == "NoText")
                {
                    childObj.SetActive(true);
                    childObj.GetComponent<Text>().text
                        = "No." + no;
                }
            }
        }

        // Same steps as the rare1 loop, with four stars.
        for (int i = 0; i < rare4.GetLength(0); i++)
        {
            string no = rare4[i, 0];
            string textData = rare4[i, 1];
            string animator = textData.Split(',')[0];
            string charName = textData.Split(',')[1];
            string type = textData.Split(',')[2];
            string detail = textData.Split(',')[3];
            string spriteName = textData.Split(',')[4];

            bool isGet = getCharNo.Contains(no);

            GameObject Obj;

            Obj = Instantiate(ZukanNodePrefab);
            Obj.SetActive(true);
            Obj.transform.SetParent(ZukanContent.transform, false);
            Transform Parentform = Obj.transform;

            for (var n = 0; n < Parentform.childCount; n++)
            {
                GameObject childObj = Parentform.GetChild(n).gameObject;
                if (childObj.name == "CharImage")
                {
                    Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + spriteName.Substring(0, spriteName.LastIndexOf('_')));
                    childObj.GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
                    if (!isGet)
                    {
                        childObj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f);
                    }
                    childObj.SetActive(true);
                }
                if (childObj.name == "NameText")
                {
                    if (isGet)
                    {
                        childObj.GetComponent<Text>().text = charName;
                    }
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "DetailText")
                {
                    childObj.GetComponent<Text>().text = detail;
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "StarText")
                {
                    // Four stars for rare4.
                    childObj.GetComponent<Text>().text = "★★★★";
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "CharTypeImage")
                {
                    childObj.GetComponent<Image>().sprite =
                        (Resources.Load("Sprites/miniType0" + type, typeof(Sprite)) as Sprite);
                    childObj.SetActive(true);
                }
                if (childObj.name == "NoText")
                {
                    childObj.SetActive(true);
                    childObj.GetComponent<Text>().text
                        = "No." + no;
                }
            }
        }

        // Same steps as the rare1 loop, with five stars.
        for (int i = 0; i < rare5.GetLength(0); i++)
        {
            string no = rare5[i, 0];
            string textData = rare5[i, 1];
            string animator = textData.Split(',')[0];
            string charName = textData.Split(',')[1];
            string type = textData.Split(',')[2];
            string detail = textData.Split(',')[3];
            string spriteName = textData.Split(',')[4];

            bool isGet = getCharNo.Contains(no);

            GameObject Obj;

            Obj = Instantiate(ZukanNodePrefab);
            Obj.SetActive(true);
            Obj.transform.SetParent(ZukanContent.transform, false);
            Transform Parentform = Obj.transform;

            for (var n = 0; n < Parentform.childCount; n++)
            {
                GameObject childObj = Parentform.GetChild(n).gameObject;
                if (childObj.name == "CharImage")
                {
                    Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + spriteName.Substring(0, spriteName.LastIndexOf('_')));
                    childObj.GetComponent<Image>().sprite = System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
                    if (!isGet)
                    {
                        childObj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f);
                    }
                    childObj.SetActive(true);
                }
                if (childObj.name == "NameText")
                {
                    if (isGet)
                    {
                        childObj.GetComponent<Text>().text = charName;
                    }
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "DetailText")
                {
                    childObj.GetComponent<Text>().text = detail;
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "StarText")
                {
                    // Five stars for rare5.
                    childObj.GetComponent<Text>().text = "★★★★★";
                    childObj.SetActive(true);
                }
                if (isGet && childObj.name == "CharTypeImage")
                {
                    childObj.GetComponent<Image>().sprite =
                        (Resources.Load("Sprites/miniType0" + type, typeof(Sprite)) as Sprite);
                    childObj.SetActive(true);
                }
                if (childObj.name == "NoText")
                {
                    childObj.SetActive(true);
                    childObj.GetComponent<Text>().text
                        = "No." + no;
                }
            }
        }

        // One more node is added after every table row. None of its children are filled in.
        GameObject addObj;
        addObj = Instantiate(ZukanNodePrefab);
        addObj.SetActive(true);
        addObj.transform.SetParent(ZukanContent.transform, false);
        // Transform.Find looks for a direct child by this name. If the prefab has no such child it
        // returns null, and the chained call throws.
        addObj.transform.Find("FrameImage").gameObject.SetActive(false);
    }

    /// <summary>
    /// Polled every frame. GetKeyUp is true only on the frame the key is released, so the scene
    /// load is requested once per press.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The scene is loaded by name, so "HomeScene" must be included in the build's scene
            // list.
            SceneManager.LoadScene("HomeScene");
        }
    }
}
