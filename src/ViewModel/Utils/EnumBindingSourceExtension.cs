/*
 * Markup extension that hands XAML every value of an enum type: the type is checked when it is
 * assigned, and the values are built when ProvideValue runs. A nullable enum type is accepted and
 * yields the values with one extra leading slot.
 */
using System;
using System.Windows.Markup;
using TALREVIK.SharedResource;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Extensions for using an Enum as a BindingSource in our views
    /// </summary>
    public class EnumBindingSourceExtension : MarkupExtension
    {
        private Type _enumType;
        public Type EnumType
        {
            get 
            { 
                return this._enumType; 
            }
            // Accepts null, an enum type or a nullable enum; any other type throws
            // ArgumentException and leaves the previous type in place.
            set
            {
                if (value != this._enumType)
                {
                    if (null != value)
                    {
                        Type enumType = Nullable.GetUnderlyingType(value) ?? value;
                        if (!enumType.IsEnum)
                        {
                            throw new ArgumentException(SharedObjects.MSG_ARGUMENT_NOT_ENUM_EXCEPTION);
                        }
                    }

                    this._enumType = value;
                }
            }
        }

        public EnumBindingSourceExtension()
        {

        }
        public EnumBindingSourceExtension(Type enumType)
        {
            this.EnumType = enumType;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (null == this._enumType)
            {
                throw new InvalidOperationException(SharedObjects.MSG_ENUM_TYPE_CANNOT_BE_NULL);
            }

            Type actualEnumType = Nullable.GetUnderlyingType(this._enumType) ?? this._enumType;
            Array enumValues = Enum.GetValues(actualEnumType);

            if (actualEnumType == this._enumType)
                return enumValues;

            // For a nullable enum the array is one longer, e.g. three members give four slots;
            // index 0 keeps the enum type's default value and the declared values follow from
            // index 1.
            Array tempArray = Array.CreateInstance(actualEnumType, enumValues.Length + 1);
            enumValues.CopyTo(tempArray, 1);
            return tempArray;
        }
    }
}
