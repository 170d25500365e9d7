using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using TMPro;
public class SelectLevel : MonoBehaviour
{
    public TextMeshProUGUI LabelLevel;
	public int Level=1;
	public GameObject Selected;
	// Use this for initialization
	void Start ()
    {
        // Set once at Start, so a later change to Level does not update the label.
        LabelLevel.text = Level.ToString();
    }
	
	// Update is called once per frame
	void Update ()
    {
		// The highlight is recomputed every frame, so exactly the button whose Level matches the
		// shared value shows it.
		Selected.gameObject.SetActive (Level2Players.instance.Level == Level);
	}
	public void Select()
	{
		Level2Players.instance.Level = Level;
	}
}
