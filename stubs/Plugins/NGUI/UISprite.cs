// Replacement for NGUI's UISprite: keeps the name of the sprite it shows and how much of it is filled.
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}
