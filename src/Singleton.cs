/// <summary>
/// The instance is made by the static constructor on first access to the type; after ResetToNull,
/// Instance stays null until Clear is called.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static Singleton()
	{
		if(Instance == null)
		{
			Instance = new T();
		}
	}
	
	public static T Instance
	{
		get; private set;
	}
	
	public static void ResetToNull()
	{
		if(Instance != null)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Replaces the shared instance with a new T, dropping all state held by the old one.
	/// </summary>
	public virtual void Clear()
	{
		Instance = null;
		Instance = new T();
	}
}
