// Stand-in for the NGUI widgets (UILabel, UISprite, UITexture, UIButton, UISlider, Spin), written
// for this project: they only hold what the scripts set; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public string pressedSprite;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class Spin : MonoBehaviour { }
