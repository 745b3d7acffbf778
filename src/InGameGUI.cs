/*
 * Holds the HUD texts for bullet count and energy, plus an icon for the carried bullet type. The
 * icon is hidden at start and shown when a type is set.
 */
using UnityEngine.UI;
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
    [SerializeField]
    private Text bulletsCounter;
    [SerializeField]
    private Text energy;
    [SerializeField]
    private Image bulletImage;
    [SerializeField]
    private Sprite[] bulletsIcons;

    public Text BulletsCounter { get { return bulletsCounter; } }
    public Text Energy { get { return energy; } }
    public void SetBulletImageType(int imgType)
    {
        bulletImage.gameObject.SetActive(true);
        // imgType is a BulletType cast to int, so bulletsIcons must follow the enum order.
        bulletImage.sprite = bulletsIcons[imgType];
    }

    public void SetBulletImageVisible(bool visible)
    {
        bulletImage.gameObject.SetActive(visible);
    }

    // Use this for initialization
    void Start ()
    {
        bulletImage.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
