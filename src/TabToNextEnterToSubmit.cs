/*
 * On Tab, moves focus from the selected UI element to the one below it in Unity's navigation. An
 * input field also gets a caret. Return invokes the submit event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events; 

 public class TabToNextEnterToSubmit : MonoBehaviour {

     private EventSystem system;

     public UnityEvent submit;

     // Use this for initialization
     void Start()
     {
         system = EventSystem.current;
     }

     public void Update()
     {
         if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject != null)
         {
             Selectable current = system.currentSelectedGameObject.GetComponent<Selectable>();
             // This follows the downward navigation link, not any tab order. With no link below,
             // or no Selectable, Tab does nothing.
             Selectable next = current != null ? current.FindSelectableOnDown() : null;

             if (next != null)
             {

                 InputField inputfield = next.GetComponent<InputField>();
                 if (inputfield != null)
                     inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret

                 system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
             }
         }

         // Submit fires on Return whatever is selected, even when nothing has focus.
         if (Input.GetKeyDown(KeyCode.Return))
         {
             submit.Invoke();
         }
     }
     
 }
