// Server stand-in: the start. Arguments: [data file] [--urls http://127.0.0.1:PORT].
using System;
using System.IO;
using System.Linq;
using CaldeNo.Server;

var dataFile = args.FirstOrDefault(a => a.EndsWith(".json")) ?? Path.Combine(AppContext.BaseDirectory, "content.json");
new ContentServer(dataFile, args.Where(a => a != dataFile).ToArray()).App.Run();
