// A caller of the binding: a Java slider that has no managed binding of its own, used as an
// AbstractSlider. Usage: dotnet run --project 001_ComTelmelorColorpickerviewSlider/example [AARRGGBB]
using System;
using System.Globalization;
using Android.Runtime;
using Com.Telmelor.Colorpickerview.Sliders;

var color = unchecked((int)uint.Parse(args.Length > 0 ? args[0] : "FF3366CC", NumberStyles.HexNumber));
var handle = JNIEnv.CreateInstance("com/telmelor/colorpickerview/sliders/BrightnessSlider", "(I)V", new JValue(color));
var slider = Java.Lang.Object.GetObject<AbstractSlider>(handle, JniHandleOwnership.TransferLocalRef);
Console.WriteLine($"before OnInflateFinished: {slider.AssembleColor():X8}");
slider.OnInflateFinished();
Console.WriteLine($"after OnInflateFinished: {slider.AssembleColor():X8}");
