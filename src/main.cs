// The game's shared state, as the scripts read and set it.
public class main {
	public static int gameover;
	public static bool intergezeigt;
	public static int gamemodus;
	public static int levelscore;
	public static float checkpointdistance;
	public static int zeitverlust;
	public static int isGrounded = 1;
}
