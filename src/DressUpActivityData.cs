// ------------------------------------------------------------------------
// Data object for the DressUp activity: it keeps nothing beyond its type.
// ------------------------------------------------------------------------
public class DressUpActivityData : ActivityData
{
    public DressUpActivityData() : this( string.Empty )
    {
    }

    public DressUpActivityData( string serialization ) : base( PuppyPalaceEnums.eActivity.DRESS_UP, serialization )
    {
    }
}
