public partial class ImageGridView
{
	/// <summary>
	/// Row colours of the grid: two-tone rows (Default), every row in the hover tint (Alternating,
	/// also named Green) or every row in the fore colour (SingleRow).
	/// </summary>
	public enum ColorScheme
	{
		Default = 0,
		Alternating = 1,
		Green = Alternating,
		SingleRow = 2
	}
}
