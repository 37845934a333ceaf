/*
 * Opens the given URL string with the platform's default handler.
 */
using UnityEngine;

namespace CyneTro
{
    public class HttpLinkUtility : MonoBehaviour
    {
        public void OpenLink(string link)
        {
            Application.OpenURL(link);
        }
    }
}
