/// <summary>
/// Holds the player's score and a gameManager reference as static globals.
/// </summary>
public static class TankGame{
		public static int PlayerScore;
		public static gameManager TankGameManager;
}
