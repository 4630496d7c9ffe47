namespace UnionAssets.FLE
{
	/// <summary>
	/// Event handler function.
	/// </summary>
	public delegate void EventHandlerFunction();

	/// <summary>
	/// Event handler function with argument that represents the dispatched event.
	/// </summary>
	public delegate void DataEventHandlerFunction(CEvent e);
}
