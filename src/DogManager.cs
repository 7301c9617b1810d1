using System;
using System.Collections.Generic;

/// <summary>
/// Holds every puppy's data, loaded at first use from the save (key "DogData_&lt;DOG&gt;", the
/// DogData's serialization) and saved back on demand.
/// </summary>
public class DogManager
{
	private const string SAVE_KEY_PREFIX = "DogData_";

	private static readonly PuppyPalaceEnums.eDog[] FEMALE_DOGS =
	{
		PuppyPalaceEnums.eDog.PUPCAKE, PuppyPalaceEnums.eDog.PITTERPATCH, PuppyPalaceEnums.eDog.HENNA,
		PuppyPalaceEnums.eDog.MARMALADE, PuppyPalaceEnums.eDog.CHIFFON, PuppyPalaceEnums.eDog.TWINKLE
	};

	private static DogManager m_Instance;

	private readonly Dictionary<PuppyPalaceEnums.eDog, DogData> m_Dogs = new Dictionary<PuppyPalaceEnums.eDog, DogData>();

	public static DogManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new DogManager();
			}
			return m_Instance;
		}
	}

	private DogManager()
	{
		foreach (PuppyPalaceEnums.eDog dogType in Enum.GetValues(typeof(PuppyPalaceEnums.eDog)))
		{
			PuppyPalaceEnums.eDogGender gender = Array.IndexOf(FEMALE_DOGS, dogType) >= 0 ? PuppyPalaceEnums.eDogGender.FEMALE : PuppyPalaceEnums.eDogGender.MALE;
			m_Dogs[dogType] = new DogData(dogType, gender, SaveManager.Instance.Load(SAVE_KEY_PREFIX + dogType, string.Empty));
		}
	}

	public IEnumerable<DogData> Dogs
	{
		get { return m_Dogs.Values; }
	}

	public DogData GetDogData(PuppyPalaceEnums.eDog dogType)
	{
		return m_Dogs[dogType];
	}

	public void SaveAllDogData()
	{
		foreach (DogData dogData in m_Dogs.Values)
		{
			SaveManager.Instance.Save(SAVE_KEY_PREFIX + dogData.DogType, dogData.Serialize());
		}
	}

	/// <summary>
	/// Reads the saved data into the existing objects, so the dogs that observe them stay attached.
	/// </summary>
	public void LoadAllDogData()
	{
		foreach (DogData dogData in m_Dogs.Values)
		{
			dogData.Deserialize(SaveManager.Instance.Load(SAVE_KEY_PREFIX + dogData.DogType, string.Empty));
		}
	}
}
