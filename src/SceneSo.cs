/*
 * Scene asset that adds nothing to BaseSo's id, texts and icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Gameplay/Scene")]
    public class SceneSO : BaseSo
    { 
    }
}
