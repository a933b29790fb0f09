using System;
using System.ComponentModel;

internal sealed class EnumDescriptions {
    private EnumDescriptions() {
    }

    internal static string GetDescription(Enum value) {
        // Reads the DescriptionAttribute on the field named after the value, ignoring inherited
        // attributes.
        object[] array = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        object result;
        if (array.Length != 0) {
            result = ((DescriptionAttribute)array[0]).Description;
        }
        else {
            // Without a description, the member name is returned instead, so every value yields
            // some text.
            result = value.ToString();
        }
        return (string)result;
    }

    internal static object ParseDescription(Type enumType, string description) {
        return EnumDescriptions.ParseDescriptionIgnoreCase(enumType, description, false);
    }

    internal static object ParseDescriptionIgnoreCase(Type enumType, string description, bool ignoreCase) {
        if (ignoreCase) {
            description = description.ToLower();
        }
        // Members are checked in GetValues order, so if two share a description, the first one
        // found is returned.
        foreach (Enum item in Enum.GetValues(enumType)) {
            string text = EnumDescriptions.GetDescription(item);
            if (ignoreCase) {
                text = text.ToLower();
            }
            if (text == description) {
                return item;
            }
        }
        // If no description matches, the text is parsed as a member name or number, and Enum.Parse
        // throws if that also fails.
        return Enum.Parse(enumType, description, ignoreCase);
    }
}
