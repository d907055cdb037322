#!/usr/bin/env bash
# Starts the API on http://127.0.0.1:5000 (Development: /openapi/v1.json and /scalar/v1) with its
# stand-ins: the SQL Server stand-in on 127.0.0.1:14330 (database file stubs/SqlServerStandIn/local.db,
# made from both schema files and the seed the first time) and the marketplace web service stand-in on
# 127.0.0.1:5080 (answers folder stubs/BionexoStandIn/answers). Ctrl+C stops all three.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build BackEnd.slnx -v q -nologo -clp:ErrorsOnly
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dll=bin/Debug/net10.0
(cd stubs/SqlServerStandIn && exec dotnet $dll/SqlServerStandIn.dll 14330 local.db \
    ../../001_APIUtils/database/schema.sql ../../002_APIBionexo/database/schema.sql seed.sql) &
mkdir -p stubs/BionexoStandIn/answers
(cd stubs/BionexoStandIn && exec dotnet $dll/BionexoStandIn.dll --urls http://127.0.0.1:5080) &
cd 002_APIBionexo/src && dotnet $dll/APIBionexo.dll --environment Development --urls http://127.0.0.1:5000
