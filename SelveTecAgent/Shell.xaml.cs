/*
 * The main window; its position and size are kept by WindowPositionPersistorBehavior.
 */
using System.Windows;

namespace SelveTecAgent
{
    public partial class Shell : Window
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
