using System.ComponentModel;
using UICore.Code;
using System.Windows;
using System.Windows.Controls;

namespace Gui.Code.Monitoring
{
    /// <summary>
    /// Helper class to implement INotifyPropertyChanged for update of properties in binded windows and
    /// controlls.
    /// </summary>
    public class Observable : INotifyPropertyChanged
    {
        /// <summary>
        /// IPropertyChanged event to notify GUI when value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// A function for notifying bind controll that property is changed.
        /// </summary>
        /// <param name="property">Property changed</param>
        protected void RaisePropertyChanged(string property)
        {
            //Copy the event at this point to ensure thread safety
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
        
        /// <summary>
        /// A function for notifying bind controll that property is changed
        /// </summary>
        /// <param name="expression">Property changed</param>
        protected void RaisePropertyChanged(System.Linq.Expressions.Expression<System.Func<object>> expression) 
        {
            // A lambda typed Func<object> wraps value-type properties in a Convert node.
            // Reference-type properties appear as a bare member access. Both shapes are handled.
            var body = expression.Body as System.Linq.Expressions.UnaryExpression;
            System.Linq.Expressions.MemberExpression memberExpression;

            if (body != null)
            {
                memberExpression = body.Operand as System.Linq.Expressions.MemberExpression;
            }
            else
            {
                memberExpression = expression.Body as System.Linq.Expressions.MemberExpression;
            }

            // Fields, method calls and other non-property bodies raise nothing.
            if (memberExpression != null)
            {
                var propertyInfo = memberExpression.Member as System.Reflection.PropertyInfo;

                if (propertyInfo != null)
                { 
                    RaisePropertyChanged(propertyInfo.Name);
                }
            }
        }
    }
}
