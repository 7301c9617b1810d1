/*
 * Holds one dog's saved state (type, gender, head and eye clothing, current activity data and
 * happiness data) and turns it to and from a JSON object. It observes its activity and happiness
 * data and passes their changes on to its own observers as an eDogSection, the same way the
 * clothing and activity setters do. The constructor deserializes first, creates empty happiness
 * data only if none was loaded, and then registers for happiness changes.
 */
using UnityEngine;
using System;
using System.Collections;
using TelraTia.JsonUtilities;

public class DogData : BaseSubject, IObserver, IPuppyPalaceSerializable {
    private const string SERIALIZATION_CLOTHING_HEAD = "ClothingHead";
    private const string SERIALIZATION_CLOTHING_EYES = "ClothingEyes";
    private const string SERIALIZATION_ACTIVITY_TYPE = "ActivityType";
    private const string SERIALIZATION_ACTIVITY_DATA = "ActivityData";
    private const string SERIALIZATION_HAPPINESS_DATA = "HappinessData";

    private PuppyPalaceEnums.eDog m_DogType;
    /// <summary>
    /// The constructor always overwrites this default with its gender argument.
    /// </summary>
    private PuppyPalaceEnums.eDogGender m_Gender = PuppyPalaceEnums.eDogGender.MALE;
    private PuppyPalaceEnums.eClothing m_ClothingHead;
    private PuppyPalaceEnums.eClothing m_ClothingEyes;
    private ActivityData m_ActivityData = null;
    private HappinessData m_HappinessData = null;

    public PuppyPalaceEnums.eDog DogType {
        get { return m_DogType; }
    }

    public PuppyPalaceEnums.eDogGender Gender {
        get { return m_Gender; }
    }

    public PuppyPalaceEnums.eClothing ClothingHead {
        get { return m_ClothingHead; }
        set {
            m_ClothingHead = value;
            OnDataChanged(PuppyPalaceEnums.eDogSection.CLOTHING_HEAD);
        }
    }

    public PuppyPalaceEnums.eClothing ClothingEyes {
        get { return m_ClothingEyes; }
        set {
            m_ClothingEyes = value;
            OnDataChanged(PuppyPalaceEnums.eDogSection.CLOTHING_EYES);
        }
    }

    public ActivityData ActivityData {
        get { return m_ActivityData; }
        set {
            // Observers are told of an ACTIVITY change even when the new value is null.
            SetActivityData(value);
            OnDataChanged(PuppyPalaceEnums.eDogSection.ACTIVITY);
        }
    }

    public HappinessData HappinessData {
        get { return m_HappinessData; }
    }

    public DogData(PuppyPalaceEnums.eDog dogType, PuppyPalaceEnums.eDogGender gender, string serialization) {
        m_DogType = dogType;
        m_Gender = gender;
        Deserialize(serialization);
        // An empty save or a save without happiness data leaves this null at this point, so a
        // fresh instance is built from an empty string.
        if(m_HappinessData == null) {
            m_HappinessData = new HappinessData(m_DogType, string.Empty);
        }
        // A later Deserialize reuses this instance, because it is never null after construction,
        // so this single registration stays valid.
        m_HappinessData.RegisterObserver(this);
    }

    ~DogData() {
        m_ActivityData = null;
        m_HappinessData = null;
    }

    public void OnNotify(ISubject subject, System.Object args) {
        // An activity change maps to ACTIVITY whatever its args are. A happiness change forwards
        // its own section, and args of any other type are dropped.
        if(subject is ActivityData) {
            OnDataChanged(PuppyPalaceEnums.eDogSection.ACTIVITY);
        }
        else if(subject is HappinessData && args is PuppyPalaceEnums.eDogSection) {
            OnDataChanged((PuppyPalaceEnums.eDogSection)args);
        }
    }

    public string Serialize() {
        Hashtable json = new Hashtable();
        // Enum values are stored by name so that Deserialize can read them back with Enum.Parse.
        json.Add(SERIALIZATION_CLOTHING_HEAD, m_ClothingHead.ToString());
        json.Add(SERIALIZATION_CLOTHING_EYES, m_ClothingEyes.ToString());
        // The activity type is saved next to its data so that Deserialize knows which subclass to
        // build.
        if(m_ActivityData != null) {
            json.Add(SERIALIZATION_ACTIVITY_TYPE, m_ActivityData.ActivityType.ToString());
            json.Add(SERIALIZATION_ACTIVITY_DATA, m_ActivityData.Serialize());
        }
        if(m_HappinessData != null) {
            json.Add(SERIALIZATION_HAPPINESS_DATA, m_HappinessData.Serialize());
        }
        return LandanoJson.jsonEncode(json, false, false);
    }

    public void Deserialize(string serialization) {
        // A null or empty string leaves every field as it is.
        if(string.IsNullOrEmpty(serialization)) {
            return;
        }

        Hashtable json = (Hashtable)LandanoJson.jsonDecode(serialization);
        // Only a known clothing name is applied; a missing key or an unknown name keeps the
        // current value.
        if(json.Contains(SERIALIZATION_CLOTHING_HEAD) && Enum.IsDefined(typeof(PuppyPalaceEnums.eClothing), json[SERIALIZATION_CLOTHING_HEAD]) == true) {
            m_ClothingHead = (PuppyPalaceEnums.eClothing)Enum.Parse(typeof(PuppyPalaceEnums.eClothing), json[SERIALIZATION_CLOTHING_HEAD].ToString());
        }
        if(json.Contains(SERIALIZATION_CLOTHING_EYES) && Enum.IsDefined(typeof(PuppyPalaceEnums.eClothing), json[SERIALIZATION_CLOTHING_EYES]) == true) {
            m_ClothingEyes = (PuppyPalaceEnums.eClothing)Enum.Parse(typeof(PuppyPalaceEnums.eClothing), json[SERIALIZATION_CLOTHING_EYES].ToString());
        }
        // Both keys are needed; without them the current activity data is kept, not cleared.
        // Loading sends no change notifications to observers.
        if(json.Contains(SERIALIZATION_ACTIVITY_DATA) && json.Contains(SERIALIZATION_ACTIVITY_TYPE) && Enum.IsDefined(typeof(PuppyPalaceEnums.eActivity), json[SERIALIZATION_ACTIVITY_TYPE]) == true) {
            string activityData = json[SERIALIZATION_ACTIVITY_DATA].ToString();
            switch((PuppyPalaceEnums.eActivity)Enum.Parse(typeof(PuppyPalaceEnums.eActivity), json[SERIALIZATION_ACTIVITY_TYPE].ToString())) {
                case PuppyPalaceEnums.eActivity.GROOMING: {
                        // When the subclass matches, the instance is reused so its registration
                        // stays; otherwise SetActivityData replaces it and moves the registration.
                        if(m_ActivityData != null && m_ActivityData is GroomingActivityData) {
                            m_ActivityData.Deserialize(activityData);
                        }
                        else {
                            SetActivityData(new GroomingActivityData(activityData));
                        }
                        break;
                    }
                case PuppyPalaceEnums.eActivity.PHOTOS: {
                        if(m_ActivityData != null && m_ActivityData is PhotosActivityData) {
                            m_ActivityData.Deserialize(activityData);
                        }
                        else {
                            SetActivityData(new PhotosActivityData(activityData));
                        }
                        break;
                    }
                case PuppyPalaceEnums.eActivity.TOYS: {
                        if(m_ActivityData != null && m_ActivityData is ToysActivityData) {
                            m_ActivityData.Deserialize(activityData);
                        }
                        else {
                            SetActivityData(new ToysActivityData(activityData));
                        }
                        break;
                    }
                case PuppyPalaceEnums.eActivity.FOOD: {
                        if(m_ActivityData != null && m_ActivityData is FoodActivityData) {
                            m_ActivityData.Deserialize(activityData);
                        }
                        else {
                            SetActivityData(new FoodActivityData(activityData));
                        }
                        break;
                    }
                case PuppyPalaceEnums.eActivity.DRESS_UP: {
                        if(m_ActivityData != null && m_ActivityData is DressUpActivityData) {
                            m_ActivityData.Deserialize(activityData);
                        }
                        else {
                            SetActivityData(new DressUpActivityData(activityData));
                        }
                        break;
                    }
            }
        }
        if(json.Contains(SERIALIZATION_HAPPINESS_DATA)) {
            if(m_HappinessData == null) {
                m_HappinessData = new HappinessData(m_DogType, json[SERIALIZATION_HAPPINESS_DATA].ToString());
            }
            else {
                m_HappinessData.Deserialize(json[SERIALIZATION_HAPPINESS_DATA].ToString());
            }
        }
    }

    private void OnDataChanged(PuppyPalaceEnums.eDogSection dogSection) {
        NotifyObservers(dogSection);
    }

    /// <summary>
    /// The old data is unregistered first so that it stops forwarding its changes to this dog.
    /// </summary>
    private void SetActivityData(ActivityData activityData) {
        if(m_ActivityData != null) {
            m_ActivityData.UnregisterObserver(this);
        }
        m_ActivityData = activityData;
        if(m_ActivityData != null) {
            m_ActivityData.RegisterObserver(this);
        }
    }
}
