/// <summary>
/// State that outlives a level load: set by the menu (sign-in) and by controlScript (failures).
/// </summary>
public class GameVars {

	public static bool isLoggedIn = false;
	public static int timesFailed = 0;
}
