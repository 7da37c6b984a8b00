/*
 * Base class for models that notify bound clients when a property value changes; derived setters
 * call RaisePropertyChanged after storing a new value.
 */
using System.ComponentModel;

namespace PDNAnalyzer.Data
{
    /// <summary>
    /// 类说明：实现 INotifyPropertyChanged 接口，通知客户端有属性值发生变化
    /// </summary>
    public class BaseNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// 当属性值变化后发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 如果属性值变化，这个方法被子方法调用，这样来通知客户端
        /// </summary>
        /// <param name="caller">属性名称</param>
        protected void RaisePropertyChanged(string caller = null)
        {
            // When no handler has subscribed, the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
    }
}
