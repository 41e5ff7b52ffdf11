/*
 * A record of one treasure box result: whether it is an item or a hero, plus a code and a count.
 */
using UnityEngine;

public class TreasureBoxOpenData {
	public enum Type {
		Item	= 0,
		Hero	= 1,
	}
	public Type		meType;
	public uint		miItemCode;
	public int		miItemCount;

	public TreasureBoxOpenData() {
	}
}
