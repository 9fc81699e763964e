/*
 * Pairs a MAUI Page with an optional title and description and a tag list that starts empty.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace VorbestellAPP.Models;

public class Example
{
	public Page Page { get; set; }
	public string? Title { get; set; }
	public string? Description { get; set; }
	public List<Tag> Tags { get; set; } = new List<Tag>();
}
