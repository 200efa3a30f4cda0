/*
 * Receives the rewarded-video result as text, parses it to an int and hands it to the linked
 * AdBase; int.Parse throws on non-numeric text.
 */
using UnityEngine;

namespace TelleVan.Ad
{
    public class AdCallback : MonoBehaviour
    {
        public AdBase adBase { get; set; }

        /// <summary>
        /// 视频展示完成
        /// </summary>
        public void OnVideoShown(string customVal)
        {
            if (adBase != null)
                adBase.InvokeVideoShown(int.Parse(customVal));
        }
    }
}
