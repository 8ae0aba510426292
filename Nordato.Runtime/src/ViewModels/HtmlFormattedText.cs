/*
 * View model holding HTML content and a page width, each raising PropertyChanged whenever it is
 * set.
 */
namespace Nordato.Runtime.ViewModels
{
    public class HtmlFormattedText : ViewModel
    {
        #region Fields and Properties

        private string htmlContent;

        /// <summary>
        /// Gets or sets the htmlContent.
        /// </summary>
        /// <value>The htmlContent.</value>
        public string HtmlContent
        {
            get
            {
                return this.htmlContent;
            }

            set
            {
                this.htmlContent = value;
                // Notifies on every assignment, even when the value is unchanged.
                this.OnPropertyChanged("HtmlContent");
            }
        }

        private double pageWidth;

        /// <summary>
        /// Gets or sets the page width.
        /// </summary>
        /// <value>The page width.</value>
        public double PageWidth
        {
            get
            {
                return this.pageWidth;
            }

            set
            {
                this.pageWidth = value;
                this.OnPropertyChanged("PageWidth");
            }
        }

        #endregion

        #region Constructors

        public HtmlFormattedText()
        {
            // Default width of 350, set on the field directly, so no notification is raised.
            this.pageWidth = 350;
        }

        #endregion
    }
}
