/*
 * Keeps one static instance, made by the static constructor, plus static stacks backing up item
 * operations and counts.
 */
using System.Collections.Generic;

public class EditorData
{
	public static EditorData intance;
	public static Stack<ItemOperation> itemOperationsBackup = new Stack<ItemOperation>();
	public static Stack<int> itemOperationsCountBackup = new Stack<int>();
	static EditorData()
	{
		intance = new EditorData ();
	}
}
