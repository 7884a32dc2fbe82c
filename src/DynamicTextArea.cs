/*
 * Lays out a string as rows of separately instantiated 3D text pieces, coloured by simple font
 * tags. Setting Text, or Start, rebuilds everything. Old pieces are destroyed, the text is split
 * into rows on <br>, <BR> or newline, and each row is split on angle brackets into segments. Tag
 * segments are skipped, and each remaining segment becomes a child clone of the prefab placed
 * right after the previous one. GetFontColor checks the segments on either side of a text segment
 * for an opening font color tag and a closing /font tag.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using SyreVik.Framework;
using SyreVik.UI;

public class DynamicTextArea : MonoBehaviour {

    public float FontHeight = 1.3f;


    public Dynamic3DText Dynamic3DTextPrefabe;
    public string m_Text;

    public string Text {
        get {
            return m_Text;
        }
        
        set {
            m_Text = value;
            ResetAllText();
        }
    }

    List<Dynamic3DText> m_Dynamic3DTextList = new List<Dynamic3DText>();

    void Start() {
        ResetAllText();
    }

    void ResetAllText() {

        // Every previously created piece is destroyed before rebuilding, so repeated sets never
        // stack duplicates.
        foreach (Dynamic3DText dyObj in m_Dynamic3DTextList) {
            GameObject.Destroy(dyObj.gameObject);
        }
        m_Dynamic3DTextList.Clear();

        string[] rows = m_Text.Split(new[] { "<br>", "<BR>", "\n" }, StringSplitOptions.None);
        for (int i = 0; i < rows.Length; i++) {
            Vector3 piecePosition = Dynamic3DTextPrefabe.transform.position;
            // Rows step down by the prefab's rendered text height times FontHeight. For example,
            // row 2 with a height of 0.5 and FontHeight 1.3 sits 1.3 units below the prefab.
            piecePosition.y -= i * Dynamic3DTextPrefabe.TextMesh.GetComponent<Renderer>().bounds.size.y * FontHeight;

            // Splitting on both brackets turns "a<font color=rgb(1,2,3)>b</font>" into "a", "font
            // color=rgb(1,2,3)", "b", "/font", "", so tags and text alternate by index.
            string[] columns = rows[i].Split(new[] { "<", ">" }, StringSplitOptions.None);
            for (int j = 0; j < columns.Length; j++) {
                if (columns[j].Trim() == "") {
                    continue;
                }
                if (columns[j].Trim().IndexOf("font color=") == 0) {
                    continue;
                }
                if (columns[j].Trim().IndexOf("/font") == 0) {
                    continue;
                }

                Dynamic3DText dyObj = Instantiate(Dynamic3DTextPrefabe);
                dyObj.transform.parent = transform;
                dyObj.transform.position = piecePosition;
                dyObj.Text = columns[j].Trim();
                m_Dynamic3DTextList.Add(dyObj);
                // The x position advances by this piece's rendered width, so the next segment
                // starts where this one ends.
                piecePosition.x += dyObj.TextMesh.GetComponent<Renderer>().bounds.size.x;

                Color setCorlor;
                if (GetFontColor(j, columns, out setCorlor)) {
                    dyObj.TextColor = setCorlor;
                }
            }
        }
    }

    /// <summary>
    /// <br>你好<font color=rgb(234,231,205)>哈哈<大大<小[]({}哈</font>3333</br>
    /// columns 0 :  你好
    /// Colum 1   :  <font color=rgb(234,231,205)>
    /// Colum 2   :  哈哈<大大<小[]({}哈
    /// Colum 3   :  </font color=rgb(234,231,205)>
    /// Colum 4   :  3333
    /// </summary>
    /// <param name="columnIndex"></param>
    /// <param name="theColorTokens"></param>
    /// <param name="theFontColor"></param>
    /// <returns></returns>
    bool GetFontColor(int columnIndex, string[] theColorTokens, out Color theFontColor) {
        theFontColor = Color.white;

        int front = columnIndex - 1;
        // A segment at index 0 or 1 is rejected. In the split example, "b" is at index 2, its
        // front is 1 and it passes.
        if (front <= 0) {
            return false;
        }

        int last = columnIndex + 1;
        if (last >= theColorTokens.Length) {
            return false;
        }

        

        //關注閉合標籤  
        if (theColorTokens[last].Trim() != "/font") {
            return false;
        }

        //關注開標籤  
        if (theColorTokens[front].Trim().IndexOf("font color=") != 0) {
            return false;
        }

        // This captures the three comma-separated digit groups inside rgb(...). With no match, the
        // group value is empty and the method returns false, leaving white.
        Match match = new Regex(@"rgb\((?<color>\d+,\d+,\d+)\)").Match(theColorTokens[front].Trim());
        string colorValue = match.Groups["color"].Value;
        if (colorValue == "")
            return false;

        //分拆真正的顏色CODE  
        string[] codes = colorValue.Split(',');
        if (codes.Length != 3)
            return false;

        //開始設定  
        int setValue = 0;
        // TryParse leaves 0 when parsing fails. Each value is divided by 255, so 234 becomes about
        // 0.918. Alpha keeps the 1 from Color.white.
        int.TryParse(codes[0], out setValue);
        theFontColor.r = setValue / 255.0f;
        int.TryParse(codes[1], out setValue);
        theFontColor.g = setValue / 255.0f;
        int.TryParse(codes[2], out setValue);
        theFontColor.b = setValue / 255.0f;

        return true;
    }
}
