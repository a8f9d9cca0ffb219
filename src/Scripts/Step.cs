/*
 * Plain record of one step: its number, x and y, and an item.
 */
using UnityEngine;

public class Step {

    public int step;
    public int x;
    public int y;
    public Item item;

}
