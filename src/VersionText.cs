/*
 * Sets the TextMeshPro text on this GameObject once in Awake to "v " followed by
 * Application.version.
 */
using TMPro;
using UnityEngine;

namespace CyneTro
{
    public class VersionText : MonoBehaviour
    {
        private TextMeshProUGUI versionText;

        void Awake()
        {
            versionText = GetComponent<TextMeshProUGUI>();

            versionText.text = "v " + Application.version;
        }


    }
}
