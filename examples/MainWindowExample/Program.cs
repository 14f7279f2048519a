/*
 * Console example that builds an Autofac container, resolves the main window view model with the
 * in-memory host behind its services, prints the title and the tab titles at two widths, passes
 * four file names through the drop acceptor and then closes the window.
 */
using System;
using Autofac;
using DeepL.Models.Messages;
using DeepL.Utilities.Events;
using DeepL.ViewModels.MainWindow;

namespace MainWindowExample
{
  class Program
  {
    static void Main()
    {
      var builder = new ContainerBuilder();
      builder.RegisterAssemblyTypes(typeof(MainWindowViewModel).Assembly).AsImplementedInterfaces().AsSelf();
      // Registered after the assembly scan, so for each interface it implements Autofac resolves
      // this one instance, and Publish and Observe share one subject.
      builder.RegisterType<InMemoryHost>().AsImplementedInterfaces().SingleInstance();
      using var container = builder.Build();
      var viewModel = container.Resolve<MainWindowViewModel>();
      var state = viewModel.MainWindowStateViewModel;

      Console.WriteLine($"Title: \"{viewModel.Title}\"");
      foreach (var width in new[] { 1000, 600 })
      {
        state.Width = width;
        Console.WriteLine($"Tabs at width {width}: {viewModel.TranslatorTabTitle} | {viewModel.DocumentTranslatorTabTitle} | {viewModel.SavedTranslationsTabTitle}");
      }

      // Subscribed before AcceptDrop because the host's subject does not replay earlier messages.
      container.Resolve<IEventAggregator>().Observe<FileDropped>().Subscribe(drop => Console.WriteLine("Published FileDropped: " + string.Join(", ", drop.Files)));
      var accepted = viewModel.FileDropAcceptor.SelectFilesToAccept(new[] { "report.docx", "notes.txt", "slides.pptx", "setup.exe" });
      Console.WriteLine("Accepted of report.docx, notes.txt, slides.pptx, setup.exe: " + string.Join(", ", accepted));
      viewModel.FileDropAcceptor.AcceptDrop(accepted);

      viewModel.WindowClosed.Execute(null);
    }
  }
}
