/*
 * A hero button handler whose ClickHeroSelectButton switches the UI to the Lobby through
 * MainRootUI.HideAllShowUI.
 */
using UnityEngine;

public class HeroItemEvent : MonoBehaviour
{
	public uint miHeroCode;

	public void ClickHeroSelectButton(GameObject HeroItem)
	{
		HeroItemEvent pHeroItemEvent = HeroItem.GetComponent<HeroItemEvent>();

		MainRootUI.HideAllShowUI(MainRootUI.UIType.Lobby);
	}

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
