/// <summary>
/// How a character dies: the big death, or sliced across or down by the knife.
/// </summary>
public enum DeathType
{
    big,
    horizontalSlice,
    verticleSlice
}
