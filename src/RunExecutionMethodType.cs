namespace CS_Node_Alignment_DR043
{
	/// <summary>
	/// How TextModule.Run gets its point: AllObjects picks it itself, PickedPoint is given one.
	/// </summary>
	public enum RunExecutionMethodType
	{
		AllObjects,
		PickedPoint
	}
}
