// ------------------------------------------------------------------------
// Data object for the Food activity: it keeps nothing beyond its type.
// ------------------------------------------------------------------------
public class FoodActivityData : ActivityData
{
    public FoodActivityData() : this( string.Empty )
    {
    }

    public FoodActivityData( string serialization ) : base( PuppyPalaceEnums.eActivity.FOOD, serialization )
    {
    }
}
