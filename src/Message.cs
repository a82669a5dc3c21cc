/*
 * Drives a modal message box whose root object also acts as a close button. Initialise must run
 * first: it caches that button and fills any unassigned reference from a fixed child path.
 * ShowMessage shows text with only a Continue button, ShowDialog adds Cancel, and each call clears
 * and rewires the click listeners. HideMessage deactivates the box and hands focus back to the
 * object that was selected when it opened. HideButtons and ShowLoadingBar switch an open box into
 * a waiting state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class Message : MonoBehaviour
{
    Button btnClose;
    public Text txtMessage;
    public Button btnContinue;
    public Button btnCancel;
    public Activity loadingBar;
    GameObject selectedGameObject;

    public void Initialise()
    {
        btnClose = GetComponent<Button>();
        if (txtMessage == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtMessage' unassigned.", gameObject.name);
            txtMessage = transform.Find("MessageBox/Box/txtMessage").GetComponent<Text>();
        }
        if (btnContinue == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnContinue' unassigned.", gameObject.name);
            btnContinue = transform.Find("MessageBox/Box/Buttons/btnContinue").GetComponent<Button>();
        }
        if (btnCancel == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnCancel' unassigned.", gameObject.name);
            btnCancel = transform.Find("MessageBox/Box/Buttons/btnCancel").GetComponent<Button>();
        }
        if (loadingBar == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'loadingBar' unassigned.", gameObject.name);
            loadingBar = transform.Find("MessageBox/LoadingCircle").GetComponent<Activity>();
        }
        // Explicit left and right links make the two buttons point at each other, so either arrow
        // key moves focus between Continue and Cancel.
        Navigation continueNavigation = new Navigation();
        continueNavigation.selectOnLeft = btnCancel;
        continueNavigation.selectOnRight = btnCancel;
        continueNavigation.mode = Navigation.Mode.Explicit;
        btnContinue.navigation = continueNavigation;
        Navigation cancelNavigation = new Navigation();
        cancelNavigation.selectOnLeft = btnContinue;
        cancelNavigation.selectOnRight = btnContinue;
        cancelNavigation.mode = Navigation.Mode.Explicit;
        btnCancel.navigation = cancelNavigation;
    }

    public void OnEnable()
    {
       
    }

    public void Update()
    {
        // Close on ESC
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape runs whatever the root button currently holds. After ShowMessage that is
            // HideMessage plus the caller's actions; after ShowDialog it is empty, so Escape does
            // nothing while a dialog is up. Update only runs while the box is active.
            btnClose.onClick.Invoke();
        }
    }

    /// <summary>
    /// Keeps whatever text alignment an earlier call left.
    /// </summary>
    public void ShowMessage(string message)
    {
        ShowMessage(message, null);
    }

    public void ShowMessage(string message, TextAnchor alignment)
    {
        txtMessage.alignment = alignment;
        ShowMessage(message, null);
    }

    public void ShowMessage(string message, TextAnchor alignment, params UnityAction[] actions)
    {
        txtMessage.alignment = alignment;

        ShowMessage(message, actions);
    }

    public void ShowMessage(string message, params UnityAction[] actions)
    {
        // Stores the focused object for HideMessage, unless a dialog is still up and holds it.
        if (!gameObject.activeSelf) selectedGameObject = EventSystem.current.currentSelectedGameObject;
        // A loading circle left on by ShowLoadingBar is hidden for each new message.
        loadingBar.gameObject.SetActive(false);

        // Clearing first stops handlers from an earlier message from piling up. HideMessage is
        // added before the actions, so the box is already hidden when they run.
        btnClose.onClick.RemoveAllListeners();
        btnContinue.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(HideMessage);
        btnContinue.onClick.AddListener(HideMessage);

        // The actions go on both buttons, so closing with Escape or the background button runs
        // them just as Continue does. Example: ShowMessage(text, a, b) gives each button
        // HideMessage, a, b in that order.
        if (actions != null)
        {
            foreach (var action in actions)
            {
                btnClose.onClick.AddListener(action);
            }
            foreach (var action in actions)
            {
                btnContinue.onClick.AddListener(action);
            }
        }

        txtMessage.text = message;
        btnCancel.gameObject.SetActive(false);
        btnContinue.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }

    public void ShowDialog(string message, UnityAction continueAction, UnityAction cancelAction)
    {
        ShowDialog(message, continueAction, true, cancelAction, true);
    }

    /// <summary>
    /// With closeOnContinue or closeOnCancel false, that button runs only its action and the box
    /// stays open until something calls HideMessage.
    /// </summary>
    public void ShowDialog(string message, UnityAction continueAction, bool closeOnContinue, UnityAction cancelAction, bool closeOnCancel)
    {
        // Stores the focused object so HideMessage can give focus back to it.
        selectedGameObject = EventSystem.current.currentSelectedGameObject;
        loadingBar.gameObject.SetActive(false);

        // The root button gets no listener back, so clicking outside the box or pressing Escape
        // cannot dismiss a dialog.
        btnClose.onClick.RemoveAllListeners();

        btnContinue.onClick.RemoveAllListeners();
        if(closeOnContinue)
            btnContinue.onClick.AddListener(HideMessage);
        if(continueAction != null)
            btnContinue.onClick.AddListener(continueAction);

        btnCancel.onClick.RemoveAllListeners();
        if(closeOnCancel)
            btnCancel.onClick.AddListener(HideMessage);
        if(cancelAction != null)
            btnCancel.onClick.AddListener(cancelAction);

        txtMessage.text = message;
        txtMessage.alignment = TextAnchor.UpperCenter;
        btnCancel.gameObject.SetActive(true);
        btnContinue.gameObject.SetActive(true);

        gameObject.SetActive(true);

        // Focus starts on Continue, so keyboard or gamepad input can answer right away.
        EventSystem.current.SetSelectedGameObject(btnContinue.gameObject);
    }

    public void HideButtons()
    {
        btnCancel.gameObject.SetActive(false);
        btnContinue.gameObject.SetActive(false);
    }

    public void ShowLoadingBar()
    {
        loadingBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Focus goes back to the stored object; if that was null, nothing ends up selected.
    /// </summary>
    public void HideMessage()
    {
        gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(selectedGameObject);
    }
}
