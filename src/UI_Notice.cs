/*
 * A popup with a text field that stores itself in a static Instance and fills in the message as it
 * shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Notice : Popup
{
    public static UI_Notice Instance;

    public Text content;
    public Button CloseBtn;
    public Button ConfirmBtn;

	// Use this for initialization
	private void Awake()
    {
        Instance = this;
	}

    public void Show(string _str)
    {
        Show();
        content.text = _str;
    }
}
