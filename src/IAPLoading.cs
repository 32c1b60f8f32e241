/*
 * A spinner overlay for purchases. The icon rotates every frame. StartLoading shows the background
 * and makes this object's Image block raycasts, and StopLoading undoes both. Awake registers the
 * instance and calls IAPManager.Init.
 */
using UnityEngine;
using UnityEngine.UI;



public class IAPLoading:MonoBehaviour
{
    public Image loadingIcon;
    public Image LoadBgImage;
    public static IAPLoading Instance { get; private set; }
    public float rotateSpeed = 180;
    void Awake()
    {
        Instance = this;
        IAPManager.Instance.Init();
    }
    Image maskImage;
    void Start()
    {
        maskImage=gameObject.GetComponent<Image>();

        maskImage.raycastTarget = false;
    }
    void Update()
    {
       

        // At the default 180 degrees per second, one full turn takes two seconds.
        loadingIcon.transform.Rotate(-Vector3.forward * rotateSpeed * Time.deltaTime);
    }

    public void StartLoading()
    {
        LoadBgImage.gameObject.SetActive(true);

        maskImage.raycastTarget = true;

    }

    public void StopLoading()
    {
        LoadBgImage.gameObject.SetActive(false);
        maskImage.raycastTarget = false;
    }

}
