/*
 * Attached to a TextBox, this behavior shows the Watermark string in gray whenever the box has no
 * real text, and treats text containing one of three hex-input prompts as empty. OnAttached checks
 * the current text and also hooks Loaded to check again once the box is loaded. The focus handlers
 * then clear the watermark on focus and restore it on blur when the box is left empty. The
 * _hasContent flag, set by these handlers, tells GotFocus whether the text shown is the watermark
 * or user input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Interactivity;

namespace PrinterUtility.ViewModels
{
    /// <summary>
    /// 文字輸入框行為
    /// </summary>
    public class TextBoxWatermarkBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Defaults to null, and every watermark step is skipped while it is null or empty.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string),
                typeof(TextBoxWatermarkBehavior), new PropertyMetadata(null));

        private bool _hasContent = false;
        private RoutedEventHandler _loaded;

        /// <summary>
        /// 文字輸入框沒有任何內部文字時，要顯示的「灰字」
        /// </summary>
        public string Watermark
        {
            get { return GetValue(WatermarkProperty) as string; }
            set
            {
                SetValue(WatermarkProperty, value);
                // Running OnAttached again after a change applies the new watermark to an already
                // attached box.
                if (AssociatedObject != null)
                {
                    OnAttached();
                }
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            var textBox = AssociatedObject;
            string content = textBox.Text;
            // Prompt text in English, simplified Chinese or traditional Chinese counts as no
            // content and is replaced by the watermark.
            if (content.Contains("Please input Hex format.") || content.Contains("请输入Hex格式") || content.Contains("請輸入Hex格式"))
            {
                _hasContent = false;
                if (!string.IsNullOrEmpty(Watermark))
                {
                    textBox.Foreground = Brushes.Gray;
                    textBox.Text = Watermark;
                    // Removing before adding keeps one subscription each when OnAttached runs
                    // again.
                    textBox.GotFocus -= TextBox_GotFocus;
                    textBox.LostFocus -= TextBox_LostFocus;
                    textBox.GotFocus += TextBox_GotFocus;
                    textBox.LostFocus += TextBox_LostFocus;
                }
            }
            //判斷文字輸入框啟動時，是否有任何內部文字：
            textBox.Loaded -= _loaded;
            textBox.Loaded += _loaded = (o, e) =>
            {
                // Text that is neither empty nor the watermark itself is treated as real content.
                if (!string.IsNullOrEmpty(textBox.Text) && textBox.Text != Watermark)
                {
                    _hasContent = true;
                }
                else
                {
                    _hasContent = false;
                    if (!string.IsNullOrEmpty(Watermark))
                    {
                        textBox.Foreground = Brushes.Gray;
                        textBox.Text = Watermark;
                        textBox.GotFocus -= TextBox_GotFocus;
                        textBox.LostFocus -= TextBox_LostFocus;
                        textBox.GotFocus += TextBox_GotFocus;
                        textBox.LostFocus += TextBox_LostFocus;
                    }
                }
            };
        }

        void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            string content = textBox.Text;
            // On leaving the box, empty or prompt text brings the watermark back; anything else
            // marks the box as having real content.
            if (string.IsNullOrEmpty(textBox.Text) || content.Contains("Please input Hex format.") || content.Contains("请输入Hex格式") || content.Contains("請輸入Hex格式"))
            {
                _hasContent = false;
                if (!string.IsNullOrEmpty(Watermark))
                {
                    textBox.Text = Watermark;
                    textBox.Foreground = Brushes.Gray;
                }
            }
            else
            {
                _hasContent = true;
            }
        }

        void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Clears only the watermark, never user text, and switches the foreground to white for
            // typing.
            if (!string.IsNullOrEmpty(Watermark) && !_hasContent)
            {
                textBox.Text = "";
                textBox.Foreground = Brushes.White;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unhooks each handler the behavior added.
            AssociatedObject.GotFocus -= TextBox_GotFocus;
            AssociatedObject.LostFocus -= TextBox_LostFocus;
            AssociatedObject.Loaded -= _loaded;
        }
    }
}
