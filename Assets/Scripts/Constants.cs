public static class Constants {

	// Seconds for each level: one row per episode, one column per level.
	public static float[,] timePerLevel = {
		{ 90, 90, 95, 95, 100, 100, 105, 105, 110, 110, 115, 115, 120, 120, 125, 125, 130, 130, 135, 135, 140, 140, 145, 150 },
		{ 100, 100, 105, 105, 110, 110, 115, 115, 120, 120, 125, 125, 130, 130, 135, 135, 140, 140, 145, 145, 150, 150, 155, 160 }
	};
}
