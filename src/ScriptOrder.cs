/*
 * Attribute that stores a single integer order, given through its constructor.
 */
using System;
using UnityEngine;

public class ScriptOrder : Attribute {
    public int order;
    public ScriptOrder(int order) {
        this.order = order;
    }
}
