// Группа текстов локализации
[System.Serializable]
public class Localization_manager
{
	public Localization_module[] translates;

	public void Initialization()
	{
		// Initializes each module in order; an empty array does nothing.
		for (int i = 0; i < translates.Length; i++)	{
			translates[i].Initialization();
		}
	}
}
