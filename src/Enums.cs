/// <summary>
/// Empty holder type: apart from the constructor it declares no enums or members.
/// </summary>
public class Enums
{
    public Enums() { }
}
