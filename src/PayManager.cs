/// <summary>
/// Values the menu sets for the games: the design size of the content scaler and the interstitial
/// of the fail screen.
/// </summary>
public class PayManager
{
    public static int heng = 640;
    public static int shu = 1136;
    public static string PlaqueAd = "game_fail";
}
