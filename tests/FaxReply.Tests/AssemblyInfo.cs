using Xunit;

// Configurator・ApplicationTrace・DataAccess は静的な状態を持ち、トレースのテストはカレント ディレクトリを替えるため、並列に実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]
