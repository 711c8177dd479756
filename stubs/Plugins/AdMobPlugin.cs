// Stand-in for the AdMob ad plug-in, which cannot run here: it keeps the banner's flag and shows nothing.
public class AdMobPlugin
{
	public static AdMobPlugin Self = new AdMobPlugin();

	bool visible;

	public bool IsVisible()
	{
		return visible;
	}

	public void Show()
	{
		visible = true;
	}

	public void Hide()
	{
		visible = false;
	}
}
