public static class Utilities
{
	public static void ShuffleArray<T>(T[] arr)
	{
		// This is an in-place Fisher–Yates shuffle. The int Random.Range excludes its max, so i +
		// 1 lets an element stay where it is.
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int r = UnityEngine.Random.Range(0, i + 1);
			T tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}

	//Gets whether number is possitive or negative. returns true if neagtive
	public static bool NegativeNumber(float number)
	{
		bool numberType = false;
		
		// Zero returns false.
		if (number < 0)
		{
			numberType = true;
		}
		else
		{
			numberType = false;
		}
		
		return numberType;
	}
	
	
	//Flips positive to negative and viceversa. Returns new number
	public static float NumberPolarityToggle(float number)
	{
		return number * -1;
	}
}
