/*
 * An event argument type that adds no data to EventArgs.
 */
using System;
using System.Windows.Forms;
using LimeLight.GUI;
using LimeLight;

public sealed class PlainEventArgs : EventArgs
{
}
