namespace bravaNia.src.GUI
{
    /// <summary>
    /// The order screen's date picker: the same pop-up picker as the shelf-audit screen's.
    /// </summary>
    public class orderDateTimePicker : bravaNia.GUI.contDateTimePicker
    {
    }
}
