using PirnterUtility.Struct;
using System.Windows;
using System.Windows.Controls;
