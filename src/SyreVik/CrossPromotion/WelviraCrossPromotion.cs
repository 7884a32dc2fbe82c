using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SyreVik.CrossPromotion
{
    /// <summary>
    /// Client of the cross-promotion service: fetches the next ad for the board and reports shows.
    /// </summary>
    public static class WelviraCrossPromotion
    {
        /// <summary>
        /// Coroutine: asks the service for the next ad and shows it on UIAdBoard.
        /// </summary>
        public static IEnumerator RequestNextAd()
        {
            WWW www = new WWW(CrossPromotionSettings.ServerUrl + "next?app=" + CrossPromotionSettings.AppName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Cross promotion request failed: " + www.error);
                yield break;
            }

            SimpleJson.JsonObject json = SimpleJson.SimpleJson.DeserializeObject(www.text) as SimpleJson.JsonObject;
            AdData data = new AdData();
            data.BundleName = json["BundleName"].ToString();
            data.Order = Convert.ToInt32(json["Order"]);

            GameObject go = new GameObject("AdItem_" + data.BundleName);
            AdItem item = go.AddComponent<AdItem>();
            item.Data = data;
            go.AddComponent<BoxCollider2D>().size = new Vector2(UIAdBoard.AD_WIDTH, UIAdBoard.AD_HEIGHT);
            UIAdBoard.Show(item);
        }

        /// <summary>
        /// Reports a show to the service without waiting for the answer.
        /// </summary>
        public static void SendCrossShow(CrossEvent e)
        {
            SimpleJson.JsonObject json = new SimpleJson.JsonObject();
            json["App"] = e.App;
            json["Bundle"] = e.Bundle;
            json["Order"] = e.Order;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            new WWW(CrossPromotionSettings.ServerUrl + "show", Encoding.UTF8.GetBytes(json.ToString()), headers);
        }
    }
}
