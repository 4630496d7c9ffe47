/// <summary>
/// The selectable horses; the values are the indexes stored in PlayerCar.
/// </summary>
public enum CarsSelection
{
	Car1,
	Car2,
	Car3,
	Car4
}
