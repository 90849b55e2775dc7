namespace IncomeAnalyzer
{
    /// <summary>
    /// What to order by.
    /// </summary>
    public enum OrderBy
    {
        /// <summary>
        /// Default with no ordering chosen; it is the value of an unset field.
        /// </summary>
        Unknown,
        Date,
        Category,
        Gross,
        EnterDate
    }
}
