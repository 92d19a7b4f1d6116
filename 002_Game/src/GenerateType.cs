public enum GenerateType
{
    Refine = 0,
}
