/// <summary>
/// Turns an object's state into one string and restores it from one.
/// </summary>
public interface IPuppyPalaceSerializable {

	string Serialize();
	void Deserialize(string serialization);
}
