/*
 * Shows a full-size or a small activity-indicator UI object for as long as any indicator is
 * registered. Indicators register under their GUID in two static dictionaries, one for each value
 * of their Small flag. Each frame, Update shows the normal object if any normal indicator is
 * registered, shows the small one otherwise if any small indicator is registered, and hides both
 * when none are. The static state is built in Awake and torn down in OnDestroy, so the static
 * methods work only while an instance is awake. Routines passed to PerformCoroutine are advanced
 * by one endless coroutine that runs on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IndicatorManager : MonoBehaviour {

    //********** 저장 데이터 **********
    private static bool isInitialized = false; // 초기화 확인 변수
    /// <summary>
    /// Keys are indicator GUIDs, so adding a second indicator with the same GUID throws. This stays
    /// null until Awake and again after reset, and static calls made then throw
    /// NullReferenceException.
    /// </summary>
    private static Dictionary<string, Indicator> indicatorContainer = null; // Indicator 컨테이너 변수 -> 화면 중앙 대기 표시
    private static Dictionary<string, Indicator> indicatorContainerSmall = null; // Indicator 컨테이너 변수 -> 화면 중앙 대기 표시 작음

    public GameObject indicatorObject; // indicator UIPanel object
    public GameObject indicatorObjectSmall;

    private static bool pauseIndicator = false;

    private static Coroutines coroutines; // 코루틴 관리

    //********** 초기화 **********
    private void Initialize()
    {
        indicatorContainer = new Dictionary<string, Indicator>();
        indicatorContainerSmall = new Dictionary<string, Indicator>();
        coroutines = new Coroutines();
        Coroutine cr = StartCoroutine(CoroutinesUpdate()); //코루틴 무한 루프 시작

        // Both copies start hidden; from then on, Update decides each frame which copy is shown.
        LoadIndicatorPrefab(out indicatorObject, false);
        LoadIndicatorPrefab(out indicatorObjectSmall, true);

        isInitialized = true; //초기화 정보 설정
    }

    //********** Indicator Prefab 불러오기 **********
    private void LoadIndicatorPrefab(out GameObject indicatorObject, bool small)
    {
        indicatorObject = null;

        GameObject defualt = null;

        // A positive bundle number means the prefab is first looked up in an asset bundle. A zero
        // or negative number, or a bundle lookup that returns nothing, falls back to
        // Resources.Load with the same path.
        if (0 < UIManager.Instance.ActivityIndicator.bundle)
        {
            defualt = AssetBundleManager.Instance.GetUI(UIManager.Instance.ActivityIndicator.path, UIManager.Instance.ActivityIndicator.bundle, null) as GameObject;
        }

        if (defualt == null)
        {
            defualt = Resources.Load(UIManager.Instance.ActivityIndicator.path) as GameObject;
        }

        if(defualt == null)
        {
            // With no prefab, the out object stays null, so Update returns early every frame and
            // no indicator is ever shown.
            return;
        }

        indicatorObject = Instantiate(defualt) as GameObject; // indicator object 생성
        if (indicatorObject == null) return;

        // Indicator Object NGUI 리소스안에 저장
        GameObject NGUI = GameObject.Find("NGUI");
        if (NGUI != null) indicatorObject.transform.parent = NGUI.transform;

        // For example, a prefab named Indicator gives the small copy the name "[Indicator][small]
        // ".
        indicatorObject.name = string.Format("[{0}][{1}] ", defualt.name, (!small ? "normal" : "small"));
        indicatorObject.transform.position = Vector3.zero; // indicator 위치 초기화
        indicatorObject.transform.localPosition = !small ? Vector3.zero : Vector3.zero; // indicator 위치 초기화
        indicatorObject.transform.localScale = Vector3.one; // indicator 사이즈 초기화
        indicatorObject.SetActive(false); // indicator object비활성화
    }

    //********** Indicator 추가/삭제 **********
    internal static void AddIndicator(Indicator indicator) //indicator 추가
    { if (!indicator.Small) indicatorContainer.Add(indicator.GUID, indicator); else indicatorContainerSmall.Add(indicator.GUID, indicator); }
    internal static void DelIndicator(Indicator indicator) //indicator 삭제
    { if (!indicator.Small) indicatorContainer.Remove(indicator.GUID); else indicatorContainerSmall.Remove(indicator.GUID); }

    //********** 코루틴 관리 **********
    internal static void PerformCoroutine(IEnumerator routine) //코루틴 실행 
    { coroutines.Start(routine); }
    /// <summary>
    /// Yields once per frame forever. While coroutines is null or not running it only waits;
    /// otherwise it calls coroutines.Update once per frame.
    /// </summary>
    private IEnumerator CoroutinesUpdate()
    { while (true) { if (coroutines == null || !coroutines.Running) { yield return null; continue; } coroutines.Update(); yield return null; } }

    // indicator 시작 함수
    public static IIndicator StartIndicator(string name = "", bool small = false, bool start = true)
    {
        // This is the same as StartIndicatorLifeTime with an infinite time.
        Indicator indicator = new IndicatorLifeTime(float.PositiveInfinity, name); // 무한대값을 파라미터로 Indicator 생성 

        // When start is false, Play is not called here, so the caller has to call it.
        if (start) indicator.Play(small); // indicator 실행

        return indicator;
    }

    // indicator 시작 함수
    public static IIndicator StartIndicatorSpecifyName(string name, bool small = false, bool start = true)
    {
        Indicator indicator = null;

        // An indicator already started under this name is returned; small and start are then
        // ignored.
        if ((indicator = FindSpecifyName(indicatorContainer, name)) != null)
        {
            return indicator;
        }
        else if ((indicator = FindSpecifyName(indicatorContainerSmall, name)) != null)
        {
            return indicator;
        }
        else
        {
            indicator = new IndicatorSpecifyName(name);

            if (start) indicator.Play(small); // indicator 실행

            return indicator;
        }
    }

    // indicator 시작 함수
    public static IIndicator StartIndicatorLifeTime(float time, string name = "", bool small = false, bool start = true)
    {
        Indicator indicator = new IndicatorLifeTime(time, name); // 지정한 파라미터를 인자로 Indicator 생성 

        if (start) indicator.Play(small); // indicator 실행

        return indicator;
    }

    public static void StopIndicator(IIndicator indicator)
    {
        indicator.Stop();
    }

    public static void StopIndicatorSpecifyName(string name)
    {
        Indicator indicator = null;

        // Only the first match is stopped, and normal indicators are searched before small ones. A
        // name with no matching started indicator does nothing.
        if ((indicator = FindSpecifyName(indicatorContainer, name)) != null)
        {
            indicator.Stop();
        }
        else if ((indicator = FindSpecifyName(indicatorContainerSmall, name)) != null)
        {
            indicator.Stop();
        }
    }

    // The containers are keyed by GUID, so a named indicator is found by its name among them.
    private static Indicator FindSpecifyName(Dictionary<string, Indicator> container, string name)
    {
        // This is a linear scan over every registered indicator. Only indicators of the
        // SpecifyName type can match, so lifetime indicators with the same name are skipped.
        foreach (Indicator indicator in container.Values)
            if (indicator.IndicatorType == eIndicatorType.SpecifyName && indicator.Name == name) return indicator;
        return null;
    }

    public static void PauseIndicator()
    {
        // Pausing hides both objects on the next Update but leaves the containers untouched.
        // Indicators therefore stay registered and reappear once ResumeIndicator is called.
        pauseIndicator = true;
    }

    public static void ResumeIndicator()
    {
        pauseIndicator = false;
    }

    public static bool IsPauseIndicator()
    {
        return pauseIndicator;
    }

    public static bool IsPlayIndicator()
    {
        // Registered indicators are counted even while the display is paused.
        return (0 < indicatorContainer.Count) || (0 < indicatorContainerSmall.Count);
    }

    public void reset()
    {
        isInitialized = false; //초기화 상태 리셋
        // This clears static state shared by every caller. After this instance is destroyed,
        // static calls fail until another instance wakes.
        coroutines.StopAll();
        coroutines = null;

        indicatorContainer.Clear();
        indicatorContainer = null;
        indicatorContainerSmall.Clear();
        indicatorContainerSmall = null;
    }

    //********** 인디케이터 실행 함수 **********
    void Awake()
    {
        // 초기화
        Initialize();
    }

    void OnDestroy() 
    {
        reset();
    }

    void Update()
    {
        // If either prefab copy is missing, the whole indicator display is skipped.
        if (indicatorObject == null || indicatorObjectSmall == null) return; //indicator object 없다면 리턴

        if (pauseIndicator)
        {
            if (indicatorObject.activeInHierarchy)
            {
                indicatorObject.SetActive(false);
            }

            if (indicatorObjectSmall.activeInHierarchy)
            {
                indicatorObjectSmall.SetActive(false);
            }

            return;
        }

        UpdateIndicator();
    }
    
    //********** 인디케이터 유지/비활성화 **********
    private void UpdateIndicator()
    {
        // Normal indicators take priority: when both kinds are registered, only the normal object
        // is shown.
        if(CheckIndicator(indicatorContainer))
        {
            EnableIndicator(indicatorObject, true);
            EnableIndicator(indicatorObjectSmall, false);
        }
        else if (CheckIndicator(indicatorContainerSmall))
        {
            EnableIndicator(indicatorObject, false);
            EnableIndicator(indicatorObjectSmall, true);
        }
        else
        {
            EnableIndicator(indicatorObject, false);
            EnableIndicator(indicatorObjectSmall, false);
        }
    }

    private void UpdateUIAnchor()
    {
        UpdateUIAnchorSpecified(indicatorContainer, indicatorObject);
        UpdateUIAnchorSpecified(indicatorContainerSmall, indicatorObjectSmall);
    }

    private void UpdateUIAnchorSpecified(Dictionary<string, Indicator> indicatorContainer, GameObject indicatorObject)
    {
        if (indicatorContainer.Count > 0)
        {
            UIAnchor uiAnchor = indicatorObject.GetComponent<UIAnchor>();
            if (uiAnchor == null || uiAnchor.uiCamera == null || !uiAnchor.uiCamera.gameObject.activeSelf)
            {
                Destroy(indicatorObject.GetComponent<UIAnchor>());
                UIAnchor newUIAnchor = indicatorObject.AddComponent<UIAnchor>();
            }

            if (!indicatorObject.activeSelf)
            {
                indicatorObject.SetActive(true);
            }
        }
        else
        {
            if (indicatorObject.activeSelf)
            {
                indicatorObject.SetActive(false);
            }
        }
    }

    private bool CheckIndicator(Dictionary<string, Indicator> indicatorContainer)
    {
        if (indicatorContainer == null) return false; //container 가 null -> false

        if (indicatorContainer.Count > 0) return true; //container.count > 0 -> true

        return false; //default -> false 
    }

    private void EnableIndicator(GameObject indicatorObject, bool enable)
    {
        if(enable)
        {
            // When the anchor's camera is gone, inactive or disabled, the object is moved back to
            // the origin and its UIAnchor is replaced with a new component.
            if (CheckCameraActiveChange(indicatorObject))
            {
                indicatorObject.transform.position = Vector3.zero;
                Destroy(indicatorObject.GetComponent<UIAnchor>());
                UIAnchor newUIAnchor = indicatorObject.AddComponent<UIAnchor>();
            }

            if (!indicatorObject.activeSelf)
            {
                indicatorObject.SetActive(true);
            }
        }
        else
        {
            if (indicatorObject.activeSelf)
            {
                indicatorObject.SetActive(false);
            }
        }
    }

    private bool CheckCameraActiveChange(GameObject indicatorObject)
    {
        UIAnchor uiAnchor = indicatorObject.GetComponent<UIAnchor>(); //indicator object UIAnchor 컴포넌트 추출
        // Returns true when there is no anchor or no anchor camera, when the camera's object is
        // inactive, or when its Camera component is disabled. A missing Camera component on its
        // own does not count.
        if (uiAnchor == null || uiAnchor.uiCamera == null || !uiAnchor.uiCamera.gameObject.activeSelf || (uiAnchor.uiCamera.GetComponent<Camera>() != null && !uiAnchor.uiCamera.GetComponent<Camera>().enabled))
        {
            return true;
        }

        return false;
    }
}
