using UnityEngine;
using System.Collections.Generic;

public class HrefManager : MonoBehaviour {

	/// <summary>
	/// Inspector-filled table of href names and URLs; if names repeat, Find returns the first
	/// match.
	/// </summary>
	public List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails>();
	void OnEnable () {
		// Requires a TextPic on this GameObject; subscribes on every enable, pairing with
		// OnDisable.
		this.gameObject.GetComponent<UnityEngine.UI.Extensions.TextPic>().onHrefClick.AddListener(OnHrefClick);
	}

	/// <summary>
	/// Undoes the OnEnable subscription so a disabled component opens no links.
	/// </summary>
	private void OnDisable()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Extensions.TextPic>().onHrefClick.RemoveListener(OnHrefClick);
	}


	void OnHrefClick(string hrefName)
	{
		HyperLinkDetails link = hyperLinkDetails.Find(l => l.name == hrefName);
		// A clicked name with no matching entry is ignored.
		if (link != null)
			Application.OpenURL(link.url);
	}


}

/// <summary>
/// Serializable so Unity can show and save these entries in the list.
/// </summary>
[System.Serializable]
public class HyperLinkDetails
{
	public string name;
	public string url;
}
