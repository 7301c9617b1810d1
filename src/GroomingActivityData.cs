// ------------------------------------------------------------------------
// Data object for the Grooming activity: it keeps nothing beyond its type.
// ------------------------------------------------------------------------
public class GroomingActivityData : ActivityData
{
    public GroomingActivityData() : this( string.Empty )
    {
    }

    public GroomingActivityData( string serialization ) : base( PuppyPalaceEnums.eActivity.GROOMING, serialization )
    {
    }
}
