using System.Collections;

using TelraTia.JsonUtilities;

using Hashtable = System.Collections.Hashtable;

/// <summary>
///
/// Stores activity specific data for each dog.
/// 
/// </summary>
public abstract class ActivityData : BaseSubject, IPuppyPalaceSerializable
{
    /// <summary>
    /// The private members
    /// </summary>
    private PuppyPalaceEnums.eActivity m_ActivityType;

    //---------------------------------------------------------------------
    /// <summary>
    /// 
    /// Constructor
    /// 
    /// </summary>
    public ActivityData(PuppyPalaceEnums.eActivity activityType, string serialization)
    {
        // Set Members
        m_ActivityType = activityType;

        // This virtual call runs inside the base constructor. A LoadSerialization override sees
        // field initializers but none of the derived constructor body's assignments.
        Deserialize(serialization);
    }

    //
    // Properties
    //
    #region Properties

    /// <summary>
    /// The type of activity this class is storing information for
    /// </summary>
    public PuppyPalaceEnums.eActivity ActivityType
    {
        get { return m_ActivityType; }
    }

    #endregion

    //
    // Virtual Functions
    //

    #region IPuppyPalaceSerializable Implementation

    /// <summary>
    /// 
    /// Serialize
    /// 
    /// Serializes this class to a hashtable and then returns as a root JSON string.
    /// 
    /// </summary>
    public string Serialize()
    {
        Hashtable dataHash = new Hashtable();
        BuildSerialization(dataHash);
        return BudgeJson.jsonEncode(dataHash);
    }

    /// <summary>
    /// 
    /// Deserialize
    /// 
    /// Decodes a root JSON string to a hashtable and loads this class from it.
    /// 
    /// </summary>
    public void Deserialize(string serialization)
    {
        // A null or empty string leaves every member at its default.
        if (!string.IsNullOrEmpty(serialization))
        {
            // The root must decode to a JSON object, because the cast to Hashtable throws for any
            // other non-null result.
            Hashtable dataHash = (Hashtable)BudgeJson.jsonDecode(serialization);
            LoadSerialization(dataHash);
        }
    }

    /// <summary>
    /// 
    /// Build Serialization
    /// 
    /// Custom serialization specific to this class.
    /// 
    /// </summary>
    protected virtual void BuildSerialization(Hashtable hashtable)
    { }

    /// <summary>
    /// 
    /// Load Serialization
    /// 
    /// Custom deserialization specific to this class.
    /// 
    /// </summary>
    protected virtual void LoadSerialization(Hashtable hashtable)
    { }

    #endregion
}
