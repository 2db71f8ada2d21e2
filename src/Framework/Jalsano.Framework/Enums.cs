namespace Jalsano.Framework
{
    public enum FormType
    {
        Form24Q,
        Form26Q,
        Form27Q,
        Form27E
    }

    public enum Quarter
    {
        Quarter1 = 1,
        Quarter2 = 2,
        Quarter3 = 3,
        Quarter4 = 4
    }

    public enum AutoCompleteParameterEnum
    {
        FormType
    }

    public class AutoCompleteParameter
    {
        public AutoCompleteParameterEnum DisplayName { get; set; }
        public string Value { get; set; }
    }
}
