/*
 * Lets a player cycle through three characters. ActiveChar stays in the range 1 to 3, and Update
 * shows only the matching character object each frame. The name label reads the localized term
 * "char" plus the number, such as char2.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using TMPro;

public class SelectPlayer : MonoBehaviour
{
    public GameObject Char1, Char2, Char3;
    public TextMeshProUGUI labelName;
    public int ActiveChar = 1;
    // Use this for initialization
    void Start()
    {
        UpdateName();
    }

    // Update is called once per frame
    void Update()
    {
        Char1.gameObject.SetActive(ActiveChar == 1);
        Char2.gameObject.SetActive(ActiveChar == 2);
        Char3.gameObject.SetActive(ActiveChar == 3);
    }
    private void UpdateName()
    {
        labelName.text = LocalizationManager.GetTermTranslation("char" + ActiveChar);
    }

    public void Next()
    {
        // Wraps around: 3 goes to 1, and Prior likewise takes 1 to 3.
        ActiveChar += 1;
        if (ActiveChar > 3)
        {
            ActiveChar = 1;
        }
        UpdateName();
    }
    public void Prior()
    {
        ActiveChar -= 1;
        if (ActiveChar < 1)
        {
            ActiveChar = 3;
        }
        UpdateName();
    }

}
