/*
 * Switches menu panels by setting each panel animator's Open bool. Awake registers the first
 * instance as the static Instance; Start picks the first panel from Session or the inspector and
 * opens it. OpenPanel closes the current panel, whose DisablePanelDelayed coroutine waits for the
 * Closed state before deactivating it unless it was reopened. Drawers open and close without
 * touching the current panel, and StartMain and StartTutorial load the Loading scene, recording in
 * Session which scene follows.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance { get; private set; }

    public GameObject  mainScreen;
    public GameObject  levelsScreen;
    public GameObject  missionsScreen;
    public GameObject  skinsScreen;
    public GameObject  shopScreen;
    public Animator BG;

    public Animator initiallyOpen;

    public Animator m_Open;

    int m_OpenParameterId;
    GameObject m_PreviouslySelected;

    const string k_OpenTransitionName = "Open";
    const string k_ClosedStateName = "Closed";

    private void Awake()
    {
        // The time scale is set back to 1 each time a menu loads.
        Time.timeScale = 1;

        //singleton implementation
        if (!Instance)
        {
            // Only the first instance is stored; later ones do not replace it.
            Instance = this;
        }
    }

    public void Start()
    {
        // The drawer and panel methods rely on Start having set this hash before they run.
        m_OpenParameterId = Animator.StringToHash(k_OpenTransitionName);
        
        // ScreenManager can be called from other screens, to specify which initial screen should be activated
        // this is set it Session
        if (Session.Instance.menuInitiallyOpenScreen != string.Empty)
        {
            // The name is looked up among the children of the root Canvas, then cleared so the
            // next menu load falls back to the inspector value.
            initiallyOpen = GameObject.Find("/Canvas").transform.Find(Session.Instance.menuInitiallyOpenScreen).gameObject.GetComponent<Animator>();
            Session.Instance.menuInitiallyOpenScreen = string.Empty;
        }
        if (initiallyOpen == null)
            return;

        OpenPanel(initiallyOpen);       
    }

    IEnumerator OpenPanelDelayed(Animator anim)
    {
        bool openedStateReached = false;
        bool wantToOpen = true;
        while (!openedStateReached && wantToOpen)
        {
            if (!m_Open.IsInTransition(0))
                openedStateReached = m_Open.GetCurrentAnimatorStateInfo(0).IsName(k_OpenTransitionName);

            wantToOpen = m_Open.GetBool(m_OpenParameterId);

            yield return new WaitForEndOfFrame();
        }
        if (wantToOpen)
        {
            OpenPanel(anim);
        }
    }

    public void OpenPanel(Animator anim)
    {
        // Opening the panel that is already open does nothing.
        if (m_Open == anim)
            return;

        anim.gameObject.SetActive(true);
        // This is captured before CloseCurrent sets m_Open to null.
        bool noPanelOpen = m_Open == null;

        CloseCurrent();
        
        m_Open = anim;
        
        if (noPanelOpen)
        {            
            // Calling m_Open.Play("Opened", 0, 1000) will cause the opened state to be installed.
            m_Open.Play("Opened", 0, 1000);
        }

        m_Open.SetBool(m_OpenParameterId, true);

    }

    public void OpenDrawer(Animator anim)
    {
        // Drawers never change m_Open, so several can be open beside the current panel.
        anim.gameObject.SetActive(true);

        anim.SetBool(m_OpenParameterId, true);
    }

    public void CloseDrawer(Animator anim)
    {        
        anim.SetBool(m_OpenParameterId, false);
        StartCoroutine(DisablePanelDelayed(anim));
    }
    

    public void ToggleDrawer(Animator anim)
    {
        if (anim.GetBool(m_OpenParameterId))
            CloseDrawer(anim);
        else
            OpenDrawer(anim);
    }

    static GameObject FindFirstEnabledSelectable(GameObject gameObject)
    {
        GameObject go = null;
        var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
        foreach (var selectable in selectables)
        {
            if (selectable.IsActive() && selectable.IsInteractable())
            {
                go = selectable.gameObject;
                break;
            }
        }
        return go;
    }

    public void CloseCurrent()
    {
        if (m_Open == null)
            return;

        // m_Open is cleared at once while the coroutine keeps its own reference to the closing
        // animator.
        m_Open.SetBool(m_OpenParameterId, false);
        StartCoroutine(DisablePanelDelayed(m_Open));
        m_Open = null;
    }

    IEnumerator DisablePanelDelayed(Animator anim)
    {
        bool closedStateReached = false;
        bool wantToClose = true;
        // The loop ends when the Closed state is reached or the Open bool is set back to true;
        // e.g. a panel reopened halfway through closing ends with wantToClose false and stays
        // active.
        while (!closedStateReached && wantToClose)
        {
            if (!anim.IsInTransition(0))
                closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_ClosedStateName);

            wantToClose = !anim.GetBool(m_OpenParameterId);

            yield return new WaitForEndOfFrame();
        }

        if (wantToClose)
            anim.gameObject.SetActive(false);
    }

    #region methods that are triggered by various main menu button events

    public void StartMain()
    {
        AnalyticsController.LogEvent("BtnTitlePlay", null);
        StartCoroutine(LoadMain());
    }

    public void StartTutorial()
    {
        // Clearing the flag makes LoadMain choose IntroMovie as the scene after Loading.
        UserData.LoadedInstance.isTutorialCompleted = false;
        StartCoroutine(LoadMain());
    }

    IEnumerator LoadMain()
    {
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;

        AsyncOperation loader = SceneManager.LoadSceneAsync("Loading");

        // Main follows Loading only when the tutorial is completed, otherwise IntroMovie does.
        if(UserData.LoadedInstance.isTutorialCompleted)
            Session.Instance.LoaderScreenName = "Main";
        else
            Session.Instance.LoaderScreenName = "IntroMovie";
        
        this.gameObject.SetActive(false);

        while (!loader.isDone)
            yield return 0;
        
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    #endregion
}
