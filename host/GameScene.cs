// Scene 1 "Game": built in the next step.
public static class GameScene
{
	public static void Build()
	{
		Buttons.Clear();
	}
}
