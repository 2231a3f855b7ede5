// Stand-in for the UI widget library the game's HUD uses: plain components that hold the state the
// game's scripts set (label text, sprite name and type); nothing is drawn. A click is the host
// sending "OnClick" to the button's object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public string spriteName = string.Empty;
	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIButton : MonoBehaviour { }
