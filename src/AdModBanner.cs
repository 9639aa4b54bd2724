using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The views that a native ad fills.
/// </summary>
public class AdModBanner : MonoBehaviour
{
	public RawImage IconTexture;
	public RawImage ImageTextures;
	public RawImage LogoTexture;
	public Text HeadlineText;
	public Text ActionText;
}
