// Stands in for the operator's centre server: starts the REST API and web pages.
EssServer.EssServerApp.Create(args).Run();
