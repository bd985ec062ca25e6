/*
 * A selectable UI control that cycles through a list of strings, wrapping at both ends, and shows
 * the current one in DisplayValue.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[AddComponentMenu("UI/SideSelector", 10)]
[RequireComponent(typeof(Image))]
public class SideSelector : Selectable
{
	public int currentItem = 0;
	public TMP_Text DisplayValue;
	[SerializeField]
	public List<string> items = new List<string>();
	protected override void Start()
	{
		// Needs a non-empty list and an in-range index. Later direct writes to currentItem do not
		// refresh the text.
		DisplayValue.text = items[currentItem];
	}
	public void NextItem()
	{
		currentItem++;
		// With 3 items, NextItem moves 2 to 0, and PreviousItem moves 0 to 2.
		if (currentItem >= items.Count)
		{
			currentItem = 0;
		}
		DisplayValue.text = items[currentItem];
	}
	public void PreviousItem()
	{
		currentItem--;
		if (currentItem < 0)
		{
			currentItem = items.Count - 1;
		}
		DisplayValue.text = items[currentItem];
	}
	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		base.IsPressed();
	}
}
