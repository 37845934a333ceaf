using UnityEngine;

namespace CyneTro
{ 
    /// <summary>
    /// Keeps exactly one submenu visible by hiding every entry in allSubMenus and then showing the
    /// one requested.
    /// </summary>
    public class CanvasSubMenuController : MonoBehaviour
    {
        public GameObject[] allSubMenus;
        public GameObject firstSubMenu;

        void Start() //Harus on Start biar SubMenuActive sudah di inject
        {
            Init(firstSubMenu);
        }

        public void Init(GameObject subMenuObj)
        {
            foreach (var item in allSubMenus)
            {
                item.SetActive(false);
            }
            
            // This runs after the loop, so the chosen object ends up active even if it is also in
            // allSubMenus.
            subMenuObj.SetActive(true);  
        }
    }
}
