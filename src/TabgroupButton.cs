/*
 * Keeps one selection indicator under whichever tab was last chosen. The tabs are either Buttons,
 * which work through onClick, or EventTriggers, which work through their PointerDown entry,
 * depending on tabGroupType. RegisterEvent adds listeners that reparent iconSelected to the chosen
 * tab and can select the first tab straight away. RegisterAllChild refills the active list from
 * the direct children before registering. Start registers on its own when registerOnStart is set,
 * and OnEnable reselects the first button each later time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyneTro
{
    //tab using buttons or event trigger 
    public class TabgroupButton : MonoBehaviour
    {
        /// <summary>
        /// Read only in BUTTON mode; triggers is read only in TRIGGER mode.
        /// </summary>
        public List<Button> buttons;
        public bool autoSelectFirstBtn = true;
        public bool registerOnStart = true;
        public List<EventTrigger> triggers;

        public TabGroupType tabGroupType;

        /// <summary>
        /// A single indicator shared by all tabs; selecting a tab moves this one object rather than
        /// toggling per-tab icons.
        /// </summary>
        public RectTransform iconSelected;
        public Vector2 iconOffset;

        public void RegisterEvent() 
        {
            switch (tabGroupType)
            {
                case TabGroupType.BUTTON:
                    foreach (var button in buttons)
                    {  
                        // Each foreach iteration has its own button variable, so every listener
                        // moves the icon to its own button.
                        button.onClick.AddListener(delegate () 
                        {
                            SetSelectButtonIcon(button.transform);
                        }); 
                    }
                    
                    if(autoSelectFirstBtn)
                    SetSelectButtonIcon(buttons[0].transform);

                    break;

                case TabGroupType.TRIGGER:
                    foreach (var trigger in triggers)
                    {                       
                        // This Entry is never added; it only supplies the PointerDown id for the
                        // search below, so each trigger must already have a PointerDown entry
                        // configured.
                        EventTrigger.Entry pointerEvent = new EventTrigger.Entry();
                        pointerEvent.eventID = EventTriggerType.PointerDown;
                        trigger.triggers.Find(x => x.eventID == pointerEvent.eventID).callback.AddListener((x) =>
                        {
                            SetSelectButtonIcon(trigger.transform);
                        });
                    }
                                 
                    if(autoSelectFirstBtn)
                    SetSelectButtonIcon(triggers[0].transform);

                    break;
            }
            

        }

        void Start()
        {
            if (registerOnStart)
            {
                RegisterEvent();
            }
        }

        void OnEnable()
        {
            // On the first enable this runs before Start registers listeners, so the icon doesn't
            // move then. Start does the first selection instead. Only BUTTON mode reads the
            // buttons list.
            if (autoSelectFirstBtn && tabGroupType == TabGroupType.BUTTON)
            {
                buttons[0].onClick?.Invoke();
            }
        }

        public void RegisterAllChild()
        {
            switch (tabGroupType)
            {
                case TabGroupType.BUTTON:
                    // Clearing first makes the list match the current children exactly rather than
                    // growing on each call.
                    buttons.Clear();

                    // Enumerating a Transform visits its direct children only, not grandchildren.
                    foreach (Transform child in transform)
                    {
                        // Every direct child with the component is added.
                        if (child.TryGetComponent(out Button button))
                            buttons.Add(button);
                    }

                    break;

                case TabGroupType.TRIGGER:
                    triggers.Clear();

                    foreach (Transform child in transform)
                    {
                        if (child.TryGetComponent(out EventTrigger trigger))
                            triggers.Add(trigger);
                    }
                    break;
            }

            // Listeners are added to whatever was collected. Each call adds listeners again,
            // including to tabs that already have them.
            RegisterEvent();
        }

        public void SetSelectButton(int index)
        {
            // Indexes the buttons list whatever the tabGroupType.
            SetSelectButtonIcon(buttons[index].transform);
        }

        public void SetSelectButtonIcon(Transform selectedBtn) 
        {
            print("Select Button Indicator");
            iconSelected.gameObject.SetActive(true);

            // Setting parent keeps the world position, so the next two lines place it by offset in
            // the new parent and reset any scale adjusted by the reparent.
            iconSelected.parent = selectedBtn.transform;
            iconSelected.anchoredPosition = iconOffset;
            iconSelected.transform.localScale = Vector3.one;
        }
    }
}
