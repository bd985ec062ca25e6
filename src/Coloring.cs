public enum Coloring
{
    defaultColor,
    lightBlue,
    orange,
    red,
    darkBlue
}
