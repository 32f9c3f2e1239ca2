/*
 * Returning the instance from ProvideValue lets XAML use each derived converter directly as a
 * markup extension.
 */
using System;
using System.Windows.Markup;

namespace Dorveza.View
{
    public abstract class BaseConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
