/*
 * ContentItem describes one layout step or control, and GUIWindowContent is the asset holding a
 * window's relative size and the item list that GUIWindow draws in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ContentItem {
	public enum Types {BeginHorizontal, EndHorizontal, BeginVertical, EndVertical, 
		Space, Label, Image, TextInput, Button,}
	public Types type;
	public enum TextSizes {Normal, Small}
	public TextSizes textSize;
	public enum ControlStyles { label, smallLabel, microLabel, textField, labelLeft, embossLabel}
	public ControlStyles controlStyle;
	public Texture2D image;	
	/// <summary>
	/// For a TextInput item this is the expected answer, not displayed text.
	/// </summary>
	public string text = string.Empty;
	public float imageScale = 1;
	/// <summary>
	/// -1 means natural or flexible size.
	/// </summary>
	public int width = -1;
	
	public ContentItem(Types _type) {
		type = _type;
	}
	
}


public class GUIWindowContent : ScriptableObject {
	/// <summary>
	/// Fractions of a 1024x768 reference size.
	/// </summary>
	public Vector2 size = Vector2.one;
	public List<ContentItem> items = new List<ContentItem>();
}
