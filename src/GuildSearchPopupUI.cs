/*
 * Small search popup that reads the typed guild name from its label and hands it to the
 * GuildPopupUI given in Show, then closes itself.
 */
using UnityEngine;

public class GuildSearchPopupUI : PopupUI {
    private GuildPopupUI mGuildPopupUI;

    public void ClickCloseButton() {
        GameManager.Instance.HideGuildSearchPopup();
    }

    public void ClickGuildSearchButton() {
        string lsWord = transform.FindChild("NameLabel/ValueLabel").GetComponent<UILabel>().text;
        mGuildPopupUI.GuildSearch(lsWord);

        GameManager.Instance.HideGuildSearchPopup();
    }

    /// <summary>
    /// Must run before the search button is clicked, since ClickGuildSearchButton calls the popup
    /// stored here.
    /// </summary>
    public void Show(GuildPopupUI oGuildPopupUI) {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mGuildPopupUI = oGuildPopupUI;
    }

    void Start() {

    }

    void Update() {
        if (GameManager.Instance.GetBackKeyDown(gameObject)) {
            ClickCloseButton();
        }
    }
}
