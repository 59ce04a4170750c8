/*
 * Lists the two ways a chart can be drawn: pie or bars.
 */
namespace Bluetooth_Manager_Reloaded.classes
{
    public enum GraphicModels { PieChart, Bars }
}
