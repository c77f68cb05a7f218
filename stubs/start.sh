#!/usr/bin/env bash
# 构建外接程序，启动文件云服务器替身与桌面客户端替身，在 Outlook 宿主替身中打开外接程序；
# 宿主窗口关闭后停止两个替身。
# 用法: MONO_IOMAP=all bash stubs/start.sh 邮件正文.html [附件 ...]
# 设置: YUN_PORT（服务器端口，默认 8765）、YUN_DATA（服务器数据目录）、AppData（客户端目录）
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
port=${YUN_PORT:-8765}
data=${YUN_DATA:-$root/.run/data}
export AppData=${AppData:-$root/.run/AppData}
dotnet build "$root/stubs/YunServer" -nologo -v q
dotnet build "$root/src" -nologo -v q
mkdir -p "$data/我的文档"
mono "$root/stubs/YunServer/bin/Debug/net48/YunServer.exe" "$port" "$data" &
server=$!
bash "$root/stubs/lfsclient.sh" "http://127.0.0.1:$port" &
client=$!
trap 'kill $server $client 2>/dev/null' EXIT
bin="$root/src/bin/Debug/net48"
mono "$bin/OutlookHost.exe" "$bin/MiviRo.dll" "$@"
